// The parts every stage scene holds: the manager with cameras, StageBehavior (rooms, examine views,
// room input), item close-ups, the toolbar, inventory, text window, the ninja-tool scroll and the clear.
using UnityEngine;
using EscapeSystem;
using StageExtension;
using UI;
using UI.Button.Panel;

/// <summary>
/// The constructor builds one root, named after the stage, that holds the manager, StageBehavior,
/// up screen, clear and UI. Scene builders then add rooms under rooms, close-ups through Up, and at
/// most one Mokuton wall, since each call replaces the last.
/// </summary>
class StageFrame<T> where T : BaseGameManager
{
	public T manager;
	public StageBehavior stage;
	/// <summary>Rooms and examine views go under here, named by tag.</summary>
	public Transform rooms;
	/// <summary>Item close-ups go under here, named by tag.</summary>
	public Transform ups;

	/// <summary>back, left and right: the rooms where each shows.</summary>
	public StageFrame(string name, string[] back, string[] left, string[] right)
	{
		GameObject root = Kit.Obj(name);
		manager = root.AddComponent<T>();
		// Each room list starts from the matching constructor array; stages pass new string[0]
		// where a button shows in no room.
		manager.Set("fadetime", 0.5f).Set("clearanima", true)
			.Set("backrooms", Kit.List<StringList, string>(back))
			.Set("leftrooms", Kit.List<StringList, string>(left))
			.Set("rightrooms", Kit.List<StringList, string>(right));

		GameObject cameras = Kit.Obj("Cameras", root.transform);
		cameras.AddComponent<CameraController>();
		// BgCamera and UICamera sit at z -10. UpScreen, at z -5, is nearer that camera than rooms
		// made at z 0, so close-ups lie in front of rooms.
		GameObject bgcamera = Kit.Obj("BgCamera", cameras.transform, 0f, 0f, -10f);
		bgcamera.AddComponent<Camera>();
		bgcamera.AddComponent<BgCamera>();

		GameObject stageobj = Kit.Obj("StageBehavior", root.transform);
		stage = stageobj.AddComponent<StageBehavior>();
		stageobj.AddComponent<BgObjManager>();
		stageobj.AddComponent<InputEventTrigger>();
		// mokuton_scrolls starts as an empty list, so a stage that never calls Mokuton still has
		// one.
		stage.Set("movetime", 0.5f).Set("movecolor", Color.black).Set("mokuton_scrolls", new UpObjEventList());
		// Rooms are children of the StageBehavior object itself.
		rooms = stageobj.transform;

		ups = Kit.Obj("UpScreen", root.transform, 0f, 0f, -5f).transform;
		ups.gameObject.AddComponent<UpScreenManager>();
		Kit.Obj("Clear", root.transform).AddComponent<StageClear>();

		Transform ui = Kit.Obj("UI", root.transform, Kit.UIX).transform;
		ui.gameObject.AddComponent<UIManager>();
		// The UI camera is kept only to be handed to UINingu in BuildScroll.
		Camera uicamera = Kit.Obj("UICamera", ui, 0f, 0f, -10f).AddComponent<Camera>();
		BuildToolBar(ui);

		GameObject window = Kit.Obj("textwindow", ui, 0f, -3f);
		window.AddComponent<BoxCollider2D>();
		window.AddComponent<TextWindow>().Set("label", Kit.Label("text", window.transform));

		GameObject locationbar = Kit.Obj("LocationBar", ui, -6f, 4f);
		locationbar.AddComponent<LocationBar>().Set("label", Kit.Label("name", locationbar.transform));

		BuildScroll(ui, uicamera);
	}

	void BuildToolBar(Transform ui)
	{
		GameObject bar = Kit.Obj("ToolBar", ui);
		var toolbar = bar.AddComponent<UIToolBar>();
		GameObject bottom = Kit.Obj("BottomBar", bar.transform, 0f, -4f);
		// Back sits at the bar's centre, with the left and right arrows two units to either side.
		bottom.AddComponent<UIBottombar>()
			.Set("backbutton", Kit.UIButton<UIButtonObj>("back", bottom.transform, 0f, 0f))
			.Set("left", Kit.UIButton<UIBottombar.ArrowObj>("left", bottom.transform, -2f, 0f))
			.Set("right", Kit.UIButton<UIBottombar.ArrowObj>("right", bottom.transform, 2f, 0f));

		GameObject menupanel = Kit.Obj("menupanel", bar.transform, 0f, 2f, 0f, false);
		GameObject hint = Kit.Obj("hint", menupanel.transform);
		var chara = hint.AddComponent<UICharaSwitchButton>();
		GameObject slider = Kit.Obj("slider", hint.transform);
		var tween = slider.AddComponent<TweenPosition>();
		tween.from = new Vector3(0f, 0f);
		tween.to = new Vector3(1f, 0f);
		tween.duration = 0.3f;
		// The tween is disabled so that the 0.3-second slide from (0,0) to (1,0) waits until it is
		// enabled; UICharaSwitchButton holds it as sliderbutton.
		tween.enabled = false;
		chara.Set("sliderbutton", tween);
		// The hint_slider button sends OnHintSlider to the hint object, where UICharaSwitchButton
		// sits.
		Kit.Button("hint_slider", hint.transform, 0f, 0f, hint, "OnHintSlider");

		GameObject items = Kit.Obj("Items", bar.transform, 7f, 0f);
		UIGrid grid = Kit.Obj("item_grid", items.transform).AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		var slot = Kit.UIButton<UIItemPanel>("slot", items.transform, 0f, 0f);
		// The template slot stays inactive; ItemManager.ItemGet clones it into the grid and
		// activates each copy.
		slot.gameObject.SetActive(false);
		items.AddComponent<ItemManager>().Set("grid", grid).Set("baseslot", slot);

		toolbar.Set("bottombar", bottom.GetComponent<UIBottombar>())
			.Set("location", Kit.Label("location", bar.transform, -6f, 3f))
			.Set("menu", Kit.UIButton<UIButtonObj>("menu", bar.transform, 7f, 4f))
			.Set("close", Kit.UIButton<UIButtonObj>("close", bar.transform, 7f, -4f))
			.Set("menupanel", menupanel);
		toolbar.Close.IsActive = false;
	}

	void BuildScroll(Transform ui, Camera uicamera)
	{
		GameObject scrollobj = Kit.Obj("Scroll", ui, -7f, 0f);
		var ningu = scrollobj.AddComponent<UINingu>();
		UIGrid grid = Kit.Obj("ningu_grid", scrollobj.transform).AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		var items = new UINingu.DragDropNinguList();
		// One tool per UINingu.Index value, in the enum's order, named after the value and
		// carrying it as an int index.
		foreach (UINingu.Index index in System.Enum.GetValues(typeof(UINingu.Index))) {
			GameObject toolobj = Kit.Obj(index.ToString(), grid.transform);
			toolobj.AddComponent<BoxCollider2D>();
			var self = toolobj.AddComponent<UI2DSprite>();
			var message = toolobj.AddComponent<UIButtonMessage>();
			message.functionName = "OnItemClick";
			items.Add(toolobj.AddComponent<DragDropNingu>().Set("manager", ningu).Set("self", self)
				.Set("init_color", Color.white).Set("index", (int)index)
				.Set("move_sprite", Kit.Sprite("move", toolobj.transform, false))
				.Set("notuse", Kit.Sprite("notuse", toolobj.transform, false)));
			// Every tool starts inactive.
			toolobj.SetActive(false);
		}
		ningu.Set("body", scrollobj.AddComponent<UIWidget>())
			.Set("scroll_anima", Kit.Animator(scrollobj, scrollobj, "open", "OpenFinish", null, "close", "CloseFinish", null))
			.Set("scroll", grid.gameObject.AddComponent<UIScrollView>())
			.Set("grid", grid).Set("items", items).Set("uicamera", uicamera);
		Kit.Button("scroll", scrollobj.transform, 0f, 4f, scrollobj, "OnScroll");
	}

	/// <summary>StageBehavior's wall drawn by 木遁 (its bg02), hidden and untappable until then, and the
	/// scrolls OnMokutonSwitch toggles.</summary>
	public BgObjEvent Mokuton(Transform parent, float x, float y, float w, float h, params UpObjEvent[] scrolls)
	{
		// Each call makes a new Bg02 holding only this wall and replaces mokuton_scrolls with the
		// scrolls given, so a second call drops the first wall.
		var wall = Kit.Thing("wall_mokuton", parent, x, y, w, h);
		wall.IsRender = false;
		wall.IsColl = false;
		stage.bg02 = new StageBehavior.Bg02 { wallmokuton = wall };
		stage.Set("mokuton_scrolls", Kit.List<UpObjEventList, UpObjEvent>(scrolls));
		return wall;
	}

	/// <summary>An item close-up, hidden until shown.</summary>
	public Transform Up(string tag)
	{
		return Kit.Room(tag, ups);
	}
}
