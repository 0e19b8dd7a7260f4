/*
 * Builds the photo album scene: camera, sound and transitions, then an album sprite carrying a
 * PhotoAlbumManager and an AlbumFileManager, each given a reference to the other. Four inactive
 * photo frames each get a Delete button that passes its own GameObject to the album. Next and
 * Previous buttons, an inactive empty-album text and a Back button tied to the tutorial's "back"
 * trigger follow.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PhotoAlbumScene
{
	public static void Build()
	{
		Scenes.MainCamera();
		LobbyScene.SoundManager();
		LobbyScene.Transitions();
		var album = Scenes.Sprite("PhotoAlbum", null, "album").gameObject.AddComponent<PhotoAlbumManager>();
		var files = album.gameObject.AddComponent<AlbumFileManager>();
		Scenes.Set(files, "photoManager", album);
		album.fileManager = files;
		album.frames = new List<SpriteRenderer>();
		for (int i = 1; i <= 4; i++)
		{
			var frame = Scenes.Sprite("Photo" + i, album.transform, "moldura");
			// Lays the frames out as a 2×2 grid. For example, i=1 gives x=1%2*4-2=2 and y=1.5, i=2
			// gives (-2, 1.5), i=3 gives (2, -1.5) and i=4 gives (-2, -1.5).
			frame.transform.localPosition = new Vector3(i % 2 * 4 - 2, i <= 2 ? 1.5f : -1.5f, 0);
			Scenes.SpriteButton("Delete", frame.transform, album.gameObject, "Delete").sendGameObject = true;
			album.frames.Add(Scenes.Inactive(frame.gameObject).GetComponent<SpriteRenderer>());
		}
		album.nextButton = Scenes.SpriteButton("Next", album.transform, album.gameObject, "Next").gameObject;
		album.previousButton = Scenes.SpriteButton("Previous", album.transform, album.gameObject, "Previous").gameObject;
		album.emptyAlbum = Scenes.Inactive(Scenes.Text("Empty", album.transform, "Nenhuma foto ainda. Use a câmera para tirar fotos!").gameObject);
		Tutorial.Trigger(Scenes.SpriteButton("Back", album.transform, album.gameObject, "Back"), "back");
	}
}
