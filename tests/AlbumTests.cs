using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AlbumTests
{
	[Fact]
	public void ScreenshotsTakenAppearInTheAlbumAndAPhotoDeletedIsGoneAfterARestart()
	{
		using (var play = Play.SavedGame("MainRoom"))
		{
			play.Do("wait 1", "click CameraButton", "wait 1.1", "click CameraButton", "wait 0.5");
			Assert.Equal(1, PlayerPrefs.GetInt("PhotoTaken"));
			play.Do("click InventoryButton", "wait 1", "click Inventory/AlbumButton", "wait 4.2");
			Assert.Equal("PhotoAlbum", Application.loadedLevelName);
			var photos = new[] { "Photo1", "Photo2" }.Select(p => play["PhotoAlbum/" + p].GetComponent<SpriteRenderer>().sprite.name).ToArray();
			Assert.All(photos, p => Assert.StartsWith("screenshot_name_", p));
			Assert.Null(play["PhotoAlbum/Photo3"]);
			play.Do("click PhotoAlbum/Photo1/Delete", "wait 0.1");
			Assert.Null(play["PhotoAlbum/Photo2"]);
			Assert.Equal(photos[1], play["PhotoAlbum/Photo1"].GetComponent<SpriteRenderer>().sprite.name);
			play.Do("click PhotoAlbum/Back", "wait 3");
			Assert.Equal("MainRoom", Application.loadedLevelName);
			Assert.True(InterfaceController.instance.inventoryEnabled);
			using (new Play("PhotoAlbum", play.DataPath))
			{
				play.Do("wait 1.2");
				Assert.Equal(photos[1], play["PhotoAlbum/Photo1"].GetComponent<SpriteRenderer>().sprite.name);
				Assert.Null(play["PhotoAlbum/Photo2"]);
			}
		}
	}

	[Fact]
	public void AnAlbumOpenedBeforeAnyPhotoShowsItIsEmpty()
	{
		using (var play = new Play("PhotoAlbum"))
		{
			play.Do("wait 1.2");
			Assert.True(play["PhotoAlbum/Empty"] != null);
			Assert.Null(play["PhotoAlbum/Photo1"]);
		}
	}
}
