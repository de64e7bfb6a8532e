static class Stage04Scene
{
	public static void Build()
	{
	}
}
