static class SelectScenes
{
	public static void BuildNGUI()
	{
	}

	public static void BuildUGUI()
	{
	}
}
