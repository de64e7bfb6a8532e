static class Stage03Scene
{
	public static void Build()
	{
	}

	public static void BuildOtherUI()
	{
	}
}
