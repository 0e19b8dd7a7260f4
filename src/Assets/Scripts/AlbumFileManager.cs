/*
 * Scans a folder relative to the app's persistent data path and hands each file whose name starts
 * with "screenshot" to the photo manager, then asks it to refresh. Photos are loaded on request: a
 * coroutine reads the file through WWW, builds a centred Sprite and hands it to the caller's
 * callback. Deleting removes the file and refreshes the display.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class AlbumFileManager : MonoBehaviour {

    public delegate void PhotoCallback(Sprite photo);

    [SerializeField]
    private PhotoAlbumManager photoManager;

    private string myPath;

    [System.Serializable]
    private struct LoadStructure
    {
        public FileInfo photo;
        public PhotoCallback callback;

        public LoadStructure(FileInfo photo, PhotoCallback callback)
        {
            this.photo = photo;
            this.callback = callback;
        }
    }

    void Awake()
    {
        myPath = Application.persistentDataPath + "/../../../../DCIM/album_name/";
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        DirectoryInfo folder = new DirectoryInfo(myPath);
        // A missing folder becomes an empty array, so the display is still refreshed with no
        // photos.
        FileInfo[] files = folder.Exists ? folder.GetFiles() : new FileInfo[0];
        for (int i = 0; i < files.Length; i++)
        {
            if (files[i].Name.StartsWith("screenshot"))
            {
                photoManager.AddPhoto(files[i]);
            }
        }

        photoManager.UpdateDisplay();
    }

    public void GetPhoto(FileInfo photo, PhotoCallback callback)
    {
        // Starting the coroutine by name passes just one argument, which is why the file and
        // callback travel together in LoadStructure.
        StartCoroutine("LoadPhoto", new LoadStructure(photo, callback));
    }

    IEnumerator LoadPhoto(LoadStructure structure)
    {
        WWW wwwRequest = new WWW("file://" + structure.photo.FullName);
        yield return wwwRequest;

        Texture2D texture = wwwRequest.texture;
        wwwRequest.Dispose();

        // Pivot at the centre, 100 pixels per world unit.
        Sprite currentPhoto = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100.0f);

        Resources.UnloadUnusedAssets();

        structure.callback(currentPhoto);
    }

    public void DeletePhoto(FileInfo photo)
    {
        photo.Delete();
        photoManager.UpdateDisplay();
    }
}
