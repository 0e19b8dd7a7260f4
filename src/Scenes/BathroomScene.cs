public static class BathroomScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
