public static class RoomScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
