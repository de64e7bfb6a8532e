// The stage-select screens: NGUI (entries cloned from one template under a grid) and Unity UI
// (one entry per stage in the scene, with the tutorial).
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using StageExtension;
using UI.StageSelect;

static class SelectScenes
{
	const int Count = 8;

	public static void BuildNGUI()
	{
		GameObject ui = Kit.Obj("ui", null, Kit.UIX);
		var select = Kit.Obj("stageselect", ui.transform).AddComponent<UIStageSelect>();
		Kit.Obj("ad", ui.transform).AddComponent<AdExtension.AdInterstitial>();
		// The target is select's GameObject and the method is the string "OnHome", so renaming
		// that method is not caught when compiling.
		Kit.Button("home", ui.transform, -6f, 4f, select.gameObject, "OnHome");
		UILabel title = Kit.Label("title", ui.transform, 0f, 4f);
		title.text = "ステージセレクト";
		// The shadow sits 0.1 right of and 0.1 below the title; its text is never set here,
		// because UILabelCopy is given the title as copybase.
		UILabel shadow = Kit.Label("title_shadow", ui.transform, 0.1f, 3.9f);
		shadow.gameObject.AddComponent<UILabelCopy>().Set("label", shadow).Set("copybase", title);

		GameObject grid = Kit.Obj("grid", ui.transform, 0f, 3f);
		grid.AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		// Only one entry is built, as a template with no target object; its UIStageLevel goes to
		// the select component as baselevel below, and EntryName renames each copy.
		GameObject entry = Kit.Button("stage", grid.transform, 0f, 0f, null, "OnButtonTap");
		entry.AddComponent<EntryName>();
		var level = entry.AddComponent<UIStageLevel>();
		level.Set("release", Kit.Sprite("release", entry.transform)).Set("disable", Kit.Sprite("disable", entry.transform, false))
			.Set("clear", Kit.Sprite("clear", entry.transform, false)).Set("number", Kit.Label("number", entry.transform, -1f, 0f))
			.Set("selection", Kit.Label("selection", entry.transform)).Set("coll", entry.GetComponent<Collider2D>());

		var labels = new StringList();
		// For Count 8 this gives ステージ1 to ステージ8, which matches the 1-based stage numbers.
		for (int i = 1; i <= Count; i++) labels.Add("ステージ" + i);
		select.Set("baselevel", level).Set("labels", labels);
	}

	public static void BuildUGUI()
	{
		GameObject ui = Kit.Obj("ui", null, Kit.UIX);
		var select = Kit.Obj("stageselect", ui.transform).AddComponent<UIStageSelectUGUI>();
		Kit.Obj("ad", ui.transform).AddComponent<AdExtension.AdInterstitial>();
		// Here OnHome is passed as a delegate through the Button helper below, not by name as in
		// BuildNGUI.
		Button home = Button("home", ui.transform, select.OnHome);
		home.gameObject.AddComponent<Image>();
		home.gameObject.AddComponent<EnableInChild>().Set("self", home.GetComponent<Image>())
			.Set("child", Kit.Obj("label", home.transform).AddComponent<TextMeshProUGUI>());

		var levels = new UIStageLevelUGUIList();
		for (int i = 1; i <= Count; i++) {
			// The lambdas need this copy, because without it they would all share the for-loop
			// variable i. That variable ends at Count + 1, so every button would report level 9.
			int index = i;
			// Levels stack one unit apart down the screen: level 1 at y 3, level 8 at y -4.
			var level = Kit.Obj("level_" + i, ui.transform, 0f, 4f - i).AddComponent<UIStageLevelUGUI>();
			level.Set("buttons", Kit.List<GameObjectList, GameObject>(Button("stage_" + i, level.transform, () => level.OnLevel(index)).gameObject,
				Button("stage_" + i, level.transform, () => level.OnLevel(index)).gameObject)).Set("clear", Kit.Obj("clear", level.transform));
			levels.Add(level);
		}
		select.Set("buttons", levels);

		GameObject body = Kit.Obj("tutorial", ui.transform);
		var tutorial = body.AddComponent<UITutorial>();
		// The tutorial Canvas starts disabled; the help button below calls Show and the close
		// button calls Hide.
		body.AddComponent<Canvas>().enabled = false;
		var scroll = Kit.Obj("scroll", body.transform).AddComponent<ScrollRect>();
		tutorial.Set("body", body.GetComponent<Canvas>()).Set("scroll", scroll)
			.Set("text", Kit.Obj("tutorial_text", scroll.transform, 0f, 0f, 0f, false))
			.Set("close", Button("tutorial_close", body.transform, tutorial.Hide).gameObject);
		Button("help", ui.transform, tutorial.Show);
	}

	static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction click)
	{
		var button = Kit.Obj(name, parent).AddComponent<Button>();
		button.onClick.AddListener(click);
		return button;
	}

	/// <summary>Names a stage entry after its number (stage_N) once the screen has numbered it, as
	/// every clone of the template keeps the template's name.</summary>
	class EntryName : MonoBehaviour
	{
		/// <summary>
		/// Index is read every frame rather than once, so the name follows Index even when it is
		/// set after the entry first updates.
		/// </summary>
		void Update()
		{
			name = "stage_" + GetComponent<UIStageLevel>().Index;
		}
	}
}
