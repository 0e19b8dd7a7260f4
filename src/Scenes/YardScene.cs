/// <summary>
/// The yard builds the same home as the main room, through MainRoomScene.Home.
/// </summary>
public static class YardScene
{
	public static void Build()
	{
		MainRoomScene.Home();
	}
}
