using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The photo album (scene PhotoAlbum): the album's screenshots, listed by AlbumFileManager, shown a page at a time in the
// frames, each loaded into a sprite; a frame's delete button deletes its photo; Back returns to the room the album was
// opened from.
public class PhotoAlbumManager : MonoBehaviour
{
	public AlbumFileManager fileManager;
	public List<SpriteRenderer> frames;
	public GameObject nextButton;
	public GameObject previousButton;
	public GameObject emptyAlbum;

	private List<FileInfo> photos = new List<FileInfo>();
	private int page;

	public void AddPhoto(FileInfo photo)
	{
		photos.Add(photo);
	}

	public void UpdateDisplay()
	{
		// FileInfo caches Exists, so each entry is refreshed first; files deleted through
		// DeletePhoto or elsewhere drop out of the list before paging is worked out.
		photos.RemoveAll(photo => { photo.Refresh(); return !photo.Exists; });
		// At least one page even when empty, so the clamp below keeps page at 0. Example: 7 photos
		// in 3 frames gives 3 pages.
		int pages = Mathf.Max(1, Mathf.CeilToInt(photos.Count / (float)frames.Count));
		page = Mathf.Clamp(page, 0, pages - 1);

		for (int i = 0; i < frames.Count; i++)
		{
			// A frame's photo index is page * frameCount + its position; Delete uses the same
			// formula.
			int index = page * frames.Count + i;
			SpriteRenderer frame = frames[i];
			frame.gameObject.SetActive(index < photos.Count);
			if (index < photos.Count)
				fileManager.GetPhoto(photos[index], photo => frame.sprite = photo);
		}

		emptyAlbum.SetActive(photos.Count == 0);
		previousButton.SetActive(page > 0);
		nextButton.SetActive(page < pages - 1);
	}

	public void Next()
	{
		page++;
		UpdateDisplay();
	}

	public void Previous()
	{
		page--;
		UpdateDisplay();
	}

	public void Delete(GameObject deleteButton)
	{
		int frame = frames.IndexOf(deleteButton.transform.parent.GetComponent<SpriteRenderer>());
		fileManager.DeletePhoto(photos[page * frames.Count + frame]);
	}

	// The apprentice that opened the album is gone with its room, but remembers which room it was.
	public void Back()
	{
		SoundController.Static_PlaySound(ClipID.SFX_CLICK);
		TamagotchiController apprentice = TamagotchiController.instance;
		// The cast compares the plain reference and skips Unity's destroyed-object check, so a
		// destroyed apprentice still supplies lastLevel.
		string level = (object)apprentice != null && !string.IsNullOrEmpty(apprentice.lastLevel) ? apprentice.lastLevel : "MainRoom";
		TransitionManager.instance.TransitionIn(level);
	}
}
