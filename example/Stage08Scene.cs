// Stage08: the hidden room (dial box, rope, wood, curtain under the ceiling, door for the wind, window).
using UnityEngine;
using EscapeSystem;
using StageExtension;

static class Stage08Scene
{
	public static void Build()
	{
		var f = new StageFrame<Stage08>("Stage08", new[] { "隠し部屋" }, new string[0], new string[0]);
		Stage08 m = f.manager;
		StageBehavior s = f.stage;

		Transform room = Kit.Room("隠し部屋", f.rooms, true);
		// The closed-box picture is drawn by itself. The obj_8_box spot over it is not drawn and
		// only takes the tap; Stage08 holds it as box_open.
		Kit.Picture("obj_8_box_shut", room, -5f, -2f);
		var box = Kit.Thing("obj_8_box", room, -5f, -2f, 1.5f, 1f, () => s.OnBgUpShow("箱の鍵"));
		box.IsRender = false;
		var rope = Kit.Thing("obj_8_rope", room, -3f, -3f, 1f, 1f, m.OnGetRope);
		var wood = Kit.Thing("obj_8_wood", room, 3f, -3f, 2f, 0.5f, m.OnGetWood);
		// The curtain under the ceiling takes the hooked rope through OnUseHookRope.
		var curtain = Kit.Thing("obj_8_curtain", room, 0f, 3.5f, 4f, 1f, m.OnUseHookRope);
		Kit.Thing("obj_8_window", room, 0f, 1f, 2f, 2f, m.OnWindow);
		Kit.Target("st8_door", room, 5f, 0f, 2f, 4f);
		// The 木遁 wall sits at the room's top left.
		f.Mokuton(room, -6f, 2f, 2f, 2f);

		// The 大広間 room here holds only the stairs, which go to StageBehavior's OnBg6_Stairs.
		Kit.Thing("obj_8_stairs", Kit.Room("大広間", f.rooms), 0f, 0f, 2f, 3f, s.OnBg6_Stairs);

		Transform lockview = Kit.Room("箱の鍵", f.rooms, false, -1f);
		var boxlock = Kit.Obj("box_lock", lockview).AddComponent<RotationLock>();
		// Four dials at x -3, -1, 1 and 3, each given the digits 0 to 9.
		for (int i = 0; i < 4; i++) Kit.Thing<ButtonTextMesh>("dial_" + (i + 1), boxlock.transform, i * 2f - 3f, 0f).Set("chars", "0123456789");

		Transform ceiling = Kit.Room("2F廊下の天井", f.rooms, false, -1f);
		var ceilingcurtain = Kit.Thing("obj_8_ceiling_curtain", ceiling, 0f, 0f, 4f, 2f, m.OnGetCurtain);

		Kit.Thing<UpObjEvent>("up_8_hook", f.Up("鉤爪"), 0f, 0f, 2f, 2f, m.OnHookRopeConect);
		// Pieces ロープ0 and ロープ1 each call both OnHookRopeConect and OnRopeWoodConect when tapped.
		for (int i = 0; i < 2; i++) {
			var piece = Kit.Thing<UpObjEvent>("up_8_rope" + i, f.Up("ロープ" + i), 0f, 0f, 2f, 2f, m.OnHookRopeConect);
			piece.ontap.AddListener(m.OnRopeWoodConect);
		}
		Kit.Thing<UpObjEvent>("up_8_wood", f.Up("木材"), 0f, 0f, 3f, 1f, m.OnRopeWoodConect);
		Kit.Thing<UpObjEvent>("up_8_frame", f.Up("木枠"), 0f, 0f, 3f, 3f, m.OnWoodframeCurtainConect);
		Kit.Thing<UpObjEvent>("up_8_curtain", f.Up("天幕"), 0f, 0f, 3f, 3f, m.OnWoodframeCurtainConect);
		foreach (string tag in new[] { "凧", "鉤爪ロープ", "ロープ" }) f.Up(tag);

		// curtains holds the room curtain first and the ceiling curtain second.
		m.Set("item", new Stage08.Item { rope = rope, wood = wood, curtains = Kit.List<BgObjEventList, BgObjEvent>(curtain, ceilingcurtain) })
			.Set("box_lock", boxlock)
			.Set("box_open", box);
	}
}
