static class Stage08Scene
{
	public static void Build()
	{
	}
}
