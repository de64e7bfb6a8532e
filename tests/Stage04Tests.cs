/*
 * Plays Stage04 through Play and checks what is drawn as well as what is shown. Bow, Stones and
 * Board are sequences that bring the stage to the go board; the full run then places stones, takes
 * the key and opens the door. Drawn reads IsRender from an object's BgObjEvent, so a test can see
 * whether that object is drawn. Other tests cover wrong stone slots, the arrow's trip through the
 * vase, and the door staying shut before the key.
 */
using System.Linq;
using UnityEngine;
using EscapeSystem;
using Xunit;

public class Stage04Tests
{
	static readonly string[] Bow = { "tap wall", "tap bow_arrow", "tap up_4_arrow", "tap close", "tap close" };
	static readonly string[] Stones = { "tap vase", "tap leftvase", "tap textwindow", "tap arrowstone", "tap close", "tap close",
		"tap bg_stone", "tap close", "drag 口寄せ up_1_mouse_2" };
	/// <summary>
	/// Opens the go board after the line that follows the mouse's stone.
	/// </summary>
	static readonly string[] Board = { "tap textwindow", "tap mouse_stone", "tap close", "tap goboard" };

	static bool Drawn(string name)
	{
		// Throws when no loaded object has this name or it lacks a BgObjEvent.
		return EngineHost.Objects.First(o => o.name == name).GetComponent<BgObjEvent>().IsRender;
	}

	[Fact]
	public void PlaysFromItsStartToItsClear()
	{
		var play = new Play("Stage04");
		Assert.Contains("room: 2Fの廊下 (二層)", play.Screen);
		Assert.Contains("line: （ステージ開始時）", play.Screen);
		Assert.Contains("tools: 口寄せ 木遁 手裏剣 忍者刀", play.Screen);
		play.Do("tap textwindow");
		play.Do(Bow);
		Assert.Contains("items: 弓矢(item_4_arrow2), 矢(item_4_arrow)", play.Screen);
		Assert.Contains("line: （話を聞く前鼠）", play.Do("tap up_1_mouse_2"));
		Assert.Contains("line: （話を聞いた後鼠）", play.Do("tap textwindow", "tap syouji", "tap up_1_mouse_2"));
		play.Do("tap textwindow", "tap scroll", "tap wall", "drag 木遁 up_2_scroll_02");
		// The 木遁 wall is drawn only while its close-up is open.
		Assert.True(Drawn("wall_mokuton"));
		play.Do("tap close");
		Assert.False(Drawn("wall_mokuton"));
		Assert.Contains("line: （アニメーション後鼠）", play.Do(Stones));
		play.Do(Board);
		// The stones go on slots 11, 12 and 13, which brings up the key.
		play.Do("tap stone_11", "tap stone_12", "tap stone_13", "tap key", "tap close", "tap close");
		Assert.Contains("line: （入力_正解_", play.Do("tap door_lock"));
		// Once the lock's line is closed, the lock is gone from the room.
		Assert.DoesNotContain("door_lock", play.Do("tap textwindow", "look"));
		Assert.Contains("line: （クリア）", play.Do("tap door"));
		string end = play.Do("tap textwindow");
		Play.AssertCleared(end, 4);
	}

	[Fact]
	public void OnlyStonesOnSlots11To13OpenTheBoard()
	{
		var play = new Play("Stage04");
		play.Do("tap textwindow", "tap scroll");
		play.Do(Bow);
		play.Do(Stones);
		play.Do(Board);
		// Wrong slots leave no key, even after a two-second wait.
		play.Do("tap stone_0", "tap stone_1", "tap stone_2", "wait 2");
		Assert.DoesNotContain("key", play.Do("look"));
		// A second tap on a placed stone takes it back into the items and stops drawing it.
		string screen = play.Do("tap stone_0");
		Assert.Contains("items: 弓矢(item_4_arrow2), 碁石3(item_4_go)", screen);
		Assert.False(Drawn("stone_0"));
		Assert.True(Drawn("stone_1"));
		// Stones can be moved from wrong slots to the right ones one by one; once all three are
		// right, the key shows and every stone object is gone.
		play.Do("tap stone_11", "tap stone_1", "tap stone_12", "tap stone_2", "tap stone_13");
		string look = play.Do("look");
		Assert.Contains("key", look);
		Assert.DoesNotContain("stone_", look);
	}

	[Fact]
	public void TheVaseTakesTheArrowDownAndGivesItBack()
	{
		var play = new Play("Stage04");
		// Without the arrow, the left vase only gives its line.
		Assert.Contains("line: （左壺取れない）", play.Do("tap textwindow", "tap vase", "tap leftvase"));
		play.Do("tap textwindow", "tap close");
		play.Do(Bow);
		// With the bow taken, the arrow goes into the vase and leaves the items.
		Assert.Contains("line: （矢入れに矢）", play.Do("tap vase", "tap leftvase"));
		Assert.DoesNotContain("矢(item_4_arrow)", play.Screen);
		Assert.Contains("arrowstone", play.Do("tap textwindow", "look"));
		// Tapping the vase again gives the arrow back in close-up.
		string screen = play.Do("tap leftvase");
		Assert.Contains("close-up: 矢", screen);
		Assert.Contains("矢(item_4_arrow)", screen);
		Assert.DoesNotContain("line:", play.Do("tap close", "tap leftvase", "wait 2"));
		// The arrow stone takes the arrow from the items again, and after that the vase stays
		// silent.
		screen = play.Do("tap arrowstone");
		Assert.Contains("close-up: 碁石1", screen);
		Assert.DoesNotContain("矢(item_4_arrow)", screen);
		screen = play.Do("tap close", "tap leftvase");
		Assert.DoesNotContain("line:", screen);
		Assert.DoesNotContain("close-up:", screen);
		Assert.Contains("leftvase", play.Do("look"));
	}

	[Fact]
	public void TheDoorStaysShutUntilTheKeyUnlocksIt()
	{
		var play = new Play("Stage04");
		Assert.Contains("line: （開かない）", play.Do("tap textwindow", "tap door"));
		// Before the key, the lock gives no line and stays in the room.
		Assert.DoesNotContain("line:", play.Do("tap textwindow", "tap door_lock"));
		Assert.Contains("door_lock", play.Do("look"));
		Assert.Contains("line: （開かない）", play.Do("tap door"));
	}
}
