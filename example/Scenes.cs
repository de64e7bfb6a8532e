// The build settings: every scene by name, with the builder that makes its objects.
using UnityEngine;

static class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("StageSelect", SelectScenes.BuildNGUI);
		EngineHost.RegisterScene("StageSelectUGUI", SelectScenes.BuildUGUI);
		EngineHost.RegisterScene("OtherUI", Stage03Scene.BuildOtherUI);
		EngineHost.RegisterScene("Stage02", Stage02Scene.Build);
		EngineHost.RegisterScene("Stage03", Stage03Scene.Build);
		EngineHost.RegisterScene("Stage04", Stage04Scene.Build);
		EngineHost.RegisterScene("Stage08", Stage08Scene.Build);
		EngineHost.RegisterScene("Home", () => { });
		EngineHost.RegisterScene("Result", () => { });
	}
}
