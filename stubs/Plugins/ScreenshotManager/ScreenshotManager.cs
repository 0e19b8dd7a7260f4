// Stand-in for the Screenshot Manager plug-in (not here): with no renderer, the photo it saves is a blank image,
// written where the plug-in writes on Android, persistentDataPath/../../../../DCIM/<album>/<name>_<n>_<date>.png.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");
	static int counter;

	public static IEnumerator Save(string fileName, string albumName = "MyScreenshots", bool callback = false)
	{
		yield return new WaitForEndOfFrame();
		string folder = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "../../../../DCIM", albumName));
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, fileName + "_" + (++counter) + "_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".png");
		File.WriteAllBytes(path, BlankPng);
		Debug.Log("[screenshot] " + path);
	}
}
