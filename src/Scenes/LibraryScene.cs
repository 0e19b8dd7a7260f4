public static class LibraryScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
