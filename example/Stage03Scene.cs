// Stage03: the first-floor corridor (blade, sliding door and clothes, ivy, wood, guard, stairs, sliding
// panel), the private room's view (panel, blade grip), the stairs view; OtherUI holds the password field.
using UnityEngine;
using UnityEngine.UI;
using EscapeSystem;

static class Stage03Scene
{
	public static void Build()
	{
		// Only the back list names a room, 倉庫, reached through the storeroom door below.
		var f = new StageFrame<Stage03>("Stage03", new[] { "倉庫" }, new string[0], new string[0]);
		Stage03 m = f.manager;
		GameObject root = m.gameObject;

		Transform hall = Kit.Room("1Fの廊下", f.rooms, true);
		var blade = Kit.Thing("obj_3_blade", hall, -6f, -3f, 1f, 1f, m.OnGetBlade);
		var wood = Kit.Thing("obj_3_wood", hall, -6f, 1f, 1f, 2f, m.OnWood);
		var ivy = Kit.Thing("up_3_ivy", hall, -3f, 1.5f, 2f, 2f);
		// Tagged ningu, like the sliding door; neither has a tap handler of its own.
		ivy.tag = "ningu";
		var door = Kit.Thing("up_common_c_sliding_door_02", hall, 0f, 0f, 2f, 4f);
		door.tag = "ningu";
		var clothes = Kit.Thing("obj_3_clothes", hall, 0f, 0f, 1f, 1f, m.OnGetClothes);
		// Moved 0.1 further from the camera than the door at the same spot, so the door lies in
		// front.
		clothes.transform.localPosition += new Vector3(0f, 0f, 0.1f);
		Kit.Thing("obj_3_private_room", hall, 3f, 0f, 2f, 4f, m.OnUseBladeGrip);
		// Has no size or handler and is neither drawn nor tappable; Stage03 receives it as
		// upbg_grip.
		var upbggrip = Kit.Thing("upbg_grip", hall, 3f, 0f);
		upbggrip.IsRender = false;
		upbggrip.IsColl = false;
		Kit.Thing("obj_3_stairs", hall, 6f, 1.5f, 2f, 3f, m.OnStaris);
		Kit.Thing("obj_3_enemy", hall, 6f, -2.5f, 1f, 2f, m.OnEnemy);
		Kit.Thing("obj_3_storeroom", hall, -3f, -2.5f, 1.5f, 2f, f.stage.OnBg3_Door);
		Kit.Room("倉庫", f.rooms);
		var panel = Kit.Thing("obj_3_syouji", hall, -1f, 3.8f, 3f, 1f);
		// The ceiling panel drags within a range narrower than itself (2 wide against 3), and its
		// down and release events drive St03_Syouji.
		var syouji = panel.gameObject.AddComponent<St03_Syouji>().Set("dragobj", panel)
			.Set("dragrange", Range("obj_3_syouji_range", hall, -1f, 3.8f, 2f, 1f));
		panel.ondown.AddListener(syouji.Down);
		panel.onrelease.AddListener(syouji.Release);
		// The 木遁 wall is a 1 by 1 spot at the hall's centre.
		f.Mokuton(hall, 0f, 0f, 1f, 1f);

		Transform room = Kit.Room("1F廊下の個室アップ", f.rooms, false, -1f);
		var roompanel = Kit.Thing("up_3_private_room", room, 0f, 0f, 6f, 4f);
		// The private-room panel is dragged by Stage03 itself, whose range is set as dragrange
		// below.
		roompanel.ondown.AddListener(m.OnPrivateRoomDown);
		roompanel.onrelease.AddListener(m.OnPrivateRoomRelease);
		var grip = Kit.Thing("up_3_bladegrip", room, 5.5f, -3f, 1f, 1f, m.OnGetBladeGrip);
		Kit.Room("1Fの階段", f.rooms, false, -1f);

		f.Up("忍者刀(忍具)");
		f.Up("忍者刀の柄");

		m.Set("item", new Stage03.Item { clothes = clothes, blade = blade, bladegrip = grip, upbg_grip = upbggrip })
			.Set("wood", Kit.Animator(wood.gameObject, root, "move", "WoodAnimaFinish", null))
			.Set("shelf_ivy", Kit.Animator(ivy.gameObject, root, "slash", "IvyAnimaFinish", null))
			.Set("syouji", door)
			.Set("dragobj", roompanel)
			.Set("dragrange", Range("up_3_private_room_range", room, 0f, 0f, 4f, 4f));
	}

	/// <summary>The range a sliding panel covers: a bare collider behind it.</summary>
	static Collider2D Range(string name, Transform parent, float x, float y, float w, float h)
	{
		// A z of 0.1 puts the range behind the panel that shares its x and y.
		var range = Kit.Obj(name, parent, x, y, 0.1f).AddComponent<BoxCollider2D>();
		range.size = new Vector2(w, h);
		return range;
	}

	public static void BuildOtherUI()
	{
		// The password field is a root object of its own, outside the stage root; UIInputUGUI
		// holds the InputField on that same object.
		GameObject go = Kit.Obj("PasswordInput", null, Kit.UIX, -2f, 0f, false);
		go.AddComponent<UIInputUGUI>().Set("field", go.AddComponent<InputField>());
	}
}
