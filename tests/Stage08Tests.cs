/*
 * Runs Stage08 from start to clear through text commands sent to a Play session, and checks the
 * box dial lock, the window's answers with and without the kite and the wind, and that the wind
 * works on the door only once. The static arrays are fixed command sequences, and the tests chain
 * them in a required order. KiteBuilt leaves a play with the kite made but no wind used, so a test
 * can add the wind afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stage08Tests
{
	static readonly string[] Opening = { "tap textwindow" };
	static readonly string[] Wind = { "tap scroll", "drag 風遁 st8_door" };
	static readonly string[] Rope = { "tap obj_8_rope", "tap 鉤爪", "tap up_8_hook", "tap textwindow", "tap close" };
	static readonly string[] Curtain = { "tap obj_8_curtain", "tap obj_8_ceiling_curtain", "tap textwindow", "tap close" };
	static readonly string[] Kite = { "tap obj_8_wood", "tap up_8_wood", "tap textwindow", "tap up_8_frame", "tap textwindow", "tap close" };

	/// <summary>
	/// Starts with one tap on the box, then taps each dial as many times as its digit. Dials(4, 6,
	/// 2, 5) gives the box tap, then four taps of dial_1, six of dial_2, two of dial_3 and five of
	/// dial_4, which is 18 dial taps. A zero digit adds no taps for that dial.
	/// </summary>
	static string[] Dials(params int[] digits)
	{
		return new[] { "tap obj_8_box" }.Concat(digits.SelectMany((d, i) => Enumerable.Repeat("tap dial_" + (i + 1), d))).ToArray();
	}

	/// <summary>
	/// Reaches the built kite without ever sending Wind, so the window can be tested in both wind
	/// states. The textwindow and close taps after the dials dismiss the box close-up before the
	/// rope work starts.
	/// </summary>
	static Play KiteBuilt()
	{
		var play = new Play("Stage08");
		play.Do(Opening);
		play.Do(Dials(4, 6, 2, 5));
		play.Do("tap textwindow", "tap close");
		play.Do(Rope);
		play.Do(Curtain);
		play.Do(Kite);
		return play;
	}

	[Fact]
	public void PlaysFromItsStartToItsClear()
	{
		var play = new Play("Stage08");
		Assert.Contains("room: 隠し部屋 (隠し部屋)", play.Screen);
		Assert.Contains("line: （ステージ開始時）", play.Screen);
		Assert.Contains("tools: 口寄せ 木遁 火遁 風遁 水遁 手裏剣 忍者刀", play.Do(Opening));
		Assert.Contains("line: （風が吹く）", play.Do(Wind));
		play.Do("tap textwindow");
		// Wind is sent before the dials, and that order works for the clear.
		Assert.Contains("line: （入力_正解_", play.Do(Dials(4, 6, 2, 5)));
		string box = play.Do("tap textwindow");
		Assert.Contains("close-up: 鉤爪", box);
		// The box close-up of the hook shows no view line, and the box is gone from the room once
		// it is opened.
		Assert.DoesNotContain("view:", box);
		Assert.DoesNotContain("obj_8_box", play.Do("look"));
		play.Do("tap close");
		Assert.Contains("items: 鉤爪(item_8_hook), ロープ0(item_8_rope), ロープ1(item_8_rope)", play.Do("tap obj_8_rope"));
		Assert.Contains("line: （かぎ爪に紐）", play.Do("tap 鉤爪", "tap up_8_hook"));
		// Joining the hook and rope consumes ロープ0 and leaves ロープ1 beside the new hook rope.
		Assert.Contains("items: ロープ1(item_8_rope), 鉤爪ロープ(item_8_rope_hook)", play.Screen);
		play.Do("tap textwindow", "tap close");
		Assert.Contains("view: 2F廊下の天井", play.Do("tap obj_8_curtain"));
		Assert.Contains("line: （幕を取る）", play.Do("tap obj_8_ceiling_curtain"));
		play.Do("tap textwindow", "tap close");
		Assert.DoesNotContain("obj_8_curtain", play.Do("look"));
		Assert.Contains("line: （木と紐を合わせる）", play.Do("tap obj_8_wood", "tap up_8_wood"));
		Assert.Contains("line: （凧を組み立てる）", play.Do("tap textwindow", "tap up_8_frame"));
		Assert.Contains("items: 凧(item_8_kite)", play.Screen);
		string end = play.Do("tap textwindow", "tap close", "tap obj_8_window");
		Play.AssertCleared(end, 8);
	}

	[Fact]
	public void AWrongDialSettingDoesNothing()
	{
		var play = new Play("Stage08");
		play.Do(Opening);
		play.Do(Dials(4, 6, 2, 4));
		// A wrong setting still shows its digits after two waits, but it produces no line and no
		// hook.
		string screen = play.Do("wait 2");
		Assert.Contains("view: 箱の鍵", screen);
		Assert.Contains("lock: 4 6 2 4", screen);
		Assert.DoesNotContain("line:", screen);
		Assert.DoesNotContain("鉤爪", screen);
	}

	[Fact]
	public void TheWindowAnswersByTheKiteAndTheWind()
	{
		var play = new Play("Stage08");
		play.Do(Opening);
		// Without the kite, the window gives the same line whether or not the wind has blown.
		Assert.Contains("line: （凧で脱出）", play.Do("tap obj_8_window"));
		play.Do("tap textwindow");
		play.Do(Wind);
		play.Do("tap textwindow");
		Assert.Contains("line: （凧で脱出）", play.Do("tap obj_8_window"));

		play = KiteBuilt();
		Assert.Contains("line: （飛べない）", play.Do("tap obj_8_window"));
		play.Do("tap textwindow");
		play.Do(Wind);
		play.Do("tap textwindow");
		Assert.Contains("[Result]", play.Do("tap obj_8_window"));
		// Only the built kite together with the wind reaches the result, and the clear is saved
		// under stage8_clear.
		Assert.Equal(1, PlayerPrefs.GetInt("stage8_clear"));
	}

	[Fact]
	public void TheDoorRefusesTheWindTheSecondTime()
	{
		var play = new Play("Stage08");
		play.Do(Opening);
		Assert.Contains("line: （風が吹く）", play.Do(Wind));
		play.Do("tap textwindow");
		// Played is emptied so that only sounds from the second drag are checked.
		AudioController.Played.Clear();
		string screen = play.Do("drag 風遁 st8_door");
		Assert.DoesNotContain("line:", screen);
		Assert.DoesNotContain("wind", AudioController.Played);
	}
}
