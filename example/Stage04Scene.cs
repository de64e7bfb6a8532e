// Stage04: the 2F corridor (bow and arrow, scroll wall, left vase, go board, mouse, sliding door, locked door).
using UnityEngine;
using EscapeSystem;
using StageExtension;

static class Stage04Scene
{
	public static void Build()
	{
		// Only the back list names a room, 大広間, reached through obj_4_hall_door.
		var f = new StageFrame<Stage04>("Stage04", new[] { "大広間" }, new string[0], new string[0]);
		Stage04 m = f.manager;
		StageBehavior s = f.stage;
		GameObject root = m.gameObject;

		Transform hall = Kit.Room("2Fの廊下", f.rooms, true);
		// These three tags must match the views built with Kit.Room below.
		Kit.Thing("wall", hall, -6f, 2f, 2f, 2f, () => s.OnBgUpShow("2F廊下の壁"));
		Kit.Thing("vase", hall, -3f, -2f, 1f, 2f, () => s.OnBgUpShow("左の壺"));
		Kit.Thing("goboard", hall, 0f, -2.5f, 2f, 1f, () => s.OnBgUpShow("碁盤"));
		Kit.Thing("syouji", hall, 0f, 1.5f, 3f, 3f, m.OnFlagSyoujiTalk);
		// Stone numbers: bg_stone is 1, mouse_stone 2 and arrowstone 0.
		var bgstone = Kit.Thing("bg_stone", hall, -6f, -1f, 0.5f, 0.5f, () => m.OnGetStone(1));
		var mouse = Kit.Thing("up_1_mouse_2", hall, 3f, -3f, 1f, 1f, m.OnMouse);
		mouse.tag = "ningu";
		var mousestone = Kit.Thing("mouse_stone", hall, 3f, -1.5f, 0.5f, 0.5f, () => m.OnGetStone(2));
		// mouse_stone starts inactive; mouse_anima below drives it with the state move.
		mousestone.IsActive = false;
		var door = Kit.Thing("door", hall, 6f, 0f, 2f, 4f, m.OnDoor);
		// The lock is a child of the door, moved 0.1 toward the camera so that it lies in front of
		// the door.
		var doorlock = Kit.Thing("door_lock", door.transform, 0f, -1.5f, 0.5f, 0.5f, m.OnUseKey);
		doorlock.transform.localPosition += new Vector3(0f, 0f, -0.1f);

		Kit.Thing("obj_4_hall_door", hall, -3f, 3f, 1.5f, 2f, s.OnBg4_Door);
		Kit.Room("大広間", f.rooms);

		Transform wallview = Kit.Room("2F廊下の壁", f.rooms, false, -1f);
		var bow = Kit.Thing("bow_arrow", wallview, -3f, 0f, 2f, 1f, m.OnGetBowArrow);
		Kit.Target("up_2_scroll_02", wallview, 2f, 0f, 3f, 3f);
		var mokuton = f.Mokuton(wallview, 2f, 0f, 3f, 3f);
		// The wall is also made inactive, on top of being hidden and untappable through Mokuton;
		// it overlaps the up_2_scroll_02 target.
		mokuton.IsActive = false;

		Transform vaseview = Kit.Room("左の壺", f.rooms, false, -1f);
		var vase = Kit.Thing("leftvase", vaseview, 0f, 0f, 1.5f, 3f, m.OnUseArrow);
		GameObject vasearrow = Kit.Picture("leftvase_arrow", vase.transform, 0.02f, -0.29f).gameObject;
		// The arrow picture inside the vase starts hidden; Stage04 gets its transform as
		// leftvase_arrow.
		vasearrow.SetActive(false);
		var arrowstone = Kit.Thing<UpObjEvent>("arrowstone", vaseview, 3f, 0f, 0.5f, 0.5f, () => m.OnGetStone(0));
		arrowstone.ontap.AddListener(() => arrowstone.IsActive = false);
		arrowstone.IsActive = false;

		Transform boardview = Kit.Room("碁盤", f.rooms, false, -1f);
		var stones = new BgObjEventList();
		for (int i = 0; i < 16; i++) {
			int index = i;
			// The slots form a 4 by 4 grid, with column i % 4 and row i / 4. For example, stone_5
			// lands at x -3.5, y 0.5 and stone_15 at x -0.5, y -2.5. Copying i into index gives
			// each lambda its own value.
			var slot = Kit.Thing("stone_" + i, boardview, (i % 4) * 1.5f - 5f, 2f - (i / 4) * 1.5f, 1f, 1f, () => m.OnSetStone(index));
			slot.IsRender = false;
			stones.Add(slot);
		}
		var hole = Kit.Thing("goboard_hole", boardview, 4f, 0f, 2f, 2f);
		// The key is a child of the hole and 0.1 nearer the camera, so it sits in front of the
		// hole.
		var key = Kit.Thing("key", hole.transform, 0f, 0f, 0.5f, 0.5f, m.OnGetKey);
		key.transform.localPosition += new Vector3(0f, 0f, -0.1f);
		hole.IsActive = false;

		var arrow = Kit.Thing<UpObjEvent>("up_4_arrow", f.Up("弓矢"), 0f, 0f, 3f, 1f, m.OnGetArrow);
		arrow.ontap.AddListener(() => arrow.IsActive = false);
		foreach (string tag in new[] { "矢", "碁石1", "碁石2", "碁石3", "鍵" }) f.Up(tag);

		m.Set("item", new Stage04.Item { bow_aroow = bow, key = key, arrowstone = arrowstone, bg_stone = bgstone })
			.Set("mokuton", mokuton)
			.Set("mouse", mouse)
			.Set("mouse_anima", Kit.Animator(mousestone.gameObject, root, "move", "MouseAnimaFinish", null))
			.Set("leftvase_anima", Kit.Animator(vase.gameObject, root, "move_down", "ArrowAnimaFinish", "move_down", "move_up", "ArrowAnimaFinish", "move_up"))
			.Set("leftvase_arrow", vasearrow.transform)
			.Set("stones", stones)
			.Set("door", Kit.Animator(door.gameObject, root, "lockopen", "DoorAnimaFinish", "lockopen", "open", "DoorAnimaFinish", "open"))
			.Set("door_lock", doorlock)
			.Set("goboard_hole", hole);
	}
}
