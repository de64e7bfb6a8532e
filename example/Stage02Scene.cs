// Stage02: the cellar corridor (shuriken, rope and glass, scroll wall, stairs lock) and the cell.
using UnityEngine;
using EscapeSystem;
using StageExtension;

static class Stage02Scene
{
	public static void Build()
	{
		// Only the left list names a room, so the left button shows in 地下の廊下, and back and right
		// show nowhere.
		var f = new StageFrame<Stage02>("Stage02", new string[0], new[] { "地下の廊下" }, new string[0]);
		Stage02 m = f.manager;
		StageBehavior s = f.stage;
		GameObject root = m.gameObject;

		Transform hall = Kit.Room("地下の廊下", f.rooms, true);
		var scroll = Kit.Thing("obj_2_scroll", hall, -5f, -2f, 1f, 1f, m.OnGetMokutonScroll);
		var shuriken = Kit.Thing("obj_2_shuriken", hall, -3f, -3f, 1f, 1f, m.OnGetShuriken);
		// The glass's tap goes to StageBehavior; Stage02 reaches the object through Item below.
		var glass = Kit.Thing("obj_2_glass", hall, 0f, 1f, 1f, 1f, s.OnNoneGetItem);
		// The rope has no tap handler; its only wiring is rope_anima below, with state down ending
		// in GlassDownFinish.
		GameObject rope = Kit.Target("obj_2_rope", hall, 0f, 3f, 0.5f, 2f);
		var door = Kit.Thing("obj_2_stairs_door", hall, 5f, 0f, 2f, 4f, m.OnStairsDoor);
		// This string must match the tag of the 地下の廊下の壁 room built below.
		Kit.Thing("wall", hall, -5f, 2f, 2f, 2f, () => s.OnBgUpShow("地下の廊下の壁"));
		var light = Kit.Obj("torch_light", hall, 3f, 3f).AddComponent<SpriteGroupTweenAlpha>();
		light.Set("_to", 1f).Set("tween_groups", new System.Collections.Generic.List<SpriteRenderer> {
			Kit.Picture("torch_1", light.transform, 0f, 0f), Kit.Picture("torch_2", light.transform, 1f, 0f) });
		// The torches fade to alpha 1 after one second; their starting alpha is not set here.
		light.delay = 1f;
		Kit.Obj("shadow", hall).AddComponent<SpriteGroup>().Set("color", new Color(0f, 0f, 0f, 0.5f))
			.Set("groups", new System.Collections.Generic.List<SpriteRenderer> { Kit.Picture("shadow_1", hall, 4f, -3f) });

		Transform wallview = Kit.Room("地下の廊下の壁", f.rooms, false, -1f);
		Kit.Target("up_2_scroll_03", wallview, 0f, 0f, 3f, 3f);
		// The 木遁 wall covers the up_2_scroll_03 target exactly. No scrolls are passed, so
		// mokuton_scrolls becomes an empty list.
		f.Mokuton(wallview, 0f, 0f, 3f, 3f);

		Transform lockview = Kit.Room("地下の階段の鍵", f.rooms, false, -1f);
		var stairslock = Kit.Obj("stairs_lock", lockview).AddComponent<Text3DLock>();
		// Three dials at x -2, 0 and 2, each given the characters かさすけ.
		for (int i = 0; i < 3; i++) Kit.Thing<ButtonTextMesh>("lock_" + (i + 1), stairslock.transform, i * 2f - 2f, 0f).Set("chars", "かさすけ");

		Transform cell = Kit.Room("地下牢", f.rooms);
		Kit.Thing("obj_2_prison_door", cell, 0f, 0f, 2f, 4f, s.OnUnderPrisonDoor);
		Kit.Thing("obj_2_straw", cell, -4f, -3f, 2f, 1f, () => s.GetItemSeif("st2_straw", ""));

		Transform glassup = f.Up("とっくり");
		Kit.Thing<UpObjEvent>("up_2_glass", glassup, 0f, 0f, 2f, 3f, m.OnGetMemo);
		Transform memoup = f.Up("メモ");
		var memo1 = Kit.Thing<UpObjEvent>("up_2_notes_01", memoup, 0f, 0f, 3f, 3f, m.OnMemo);
		// Both notes share one spot and one handler; the second starts inactive.
		var memo2 = Kit.Thing<UpObjEvent>("up_2_notes_02", memoup, 0f, 0f, 3f, 3f, m.OnMemo);
		memo2.IsActive = false;
		// These close-ups have no tappable parts, but each still gets its tagged room under ups.
		foreach (string tool in new[] { "口寄せ", "木遁", "手裏剣" }) f.Up(tool + "(忍具)");

		m.Set("item", new Stage02.Item { scroll = scroll, glass = glass, shuriken = shuriken })
			.Set("memos", Kit.List<UpObjEventList, UpObjEvent>(memo1, memo2))
			.Set("stairs_lock", stairslock)
			.Set("lock_colors", new ColorList())
			.Set("door_anima", Kit.Animator(door.gameObject, root, "open", "DoorOpenFinish", null))
			.Set("rope_anima", Kit.Animator(rope, root, "down", "GlassDownFinish", null));
	}
}
