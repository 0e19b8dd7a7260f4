public static class KitchenScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
