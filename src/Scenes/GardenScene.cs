public static class GardenScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
