/*
 * Plays Stage02 through Play with fixed command lists and checks the screen after each step. The
 * lists are shared: ToClear strings them together into a full run, which the select screen tests
 * reuse to reach a clear. Other tests check that a wrong lock combination, a shuriken dropped on
 * the wrong target or an early look at the room change nothing.
 */
using System.Linq;
using Xunit;

public class Stage02Tests
{
	/// <summary>
	/// Two taps move past the opening lines; this is also reused at the end of ToClear to finish
	/// the closing lines.
	/// </summary>
	internal static readonly string[] Opening = { "tap textwindow", "tap textwindow" };
	static readonly string[] Shuriken = { "tap obj_2_shuriken", "tap textwindow", "tap close" };
	/// <summary>
	/// After the scroll's lines, the 木遁 tool is dragged onto the scroll close-up, and this is what
	/// makes the left arrow appear.
	/// </summary>
	internal static readonly string[] Mokuton = { "tap obj_2_scroll", "tap textwindow", "tap close", "tap wall", "drag 木遁 up_2_scroll_03", "tap textwindow", "tap textwindow" };
	/// <summary>
	/// The taps per lock (one, two, three) form the right combination; one tap on each lock is the
	/// wrong one.
	/// </summary>
	static readonly string[] Door = { "tap obj_2_prison_door", "tap obj_2_stairs_door", "tap lock_1", "tap lock_2", "tap lock_2", "tap lock_3", "tap lock_3", "tap lock_3" };
	/// <summary>Every command from the start to the clear.</summary>
	internal static readonly string[] ToClear = Opening.Concat(Shuriken).Concat(new[] { "drag 手裏剣 obj_2_rope", "tap textwindow", "tap up_2_glass", "tap close" })
		.Concat(Mokuton).Concat(new[] { "tap left" }).Concat(Door).Concat(Opening).ToArray();

	[Fact]
	public void PlaysFromItsStartToItsClear()
	{
		var play = new Play("Stage02");
		Assert.Contains("line: （ステージ開始時）", play.Screen);
		play.Do(Opening);
		play.Do(Shuriken);
		Assert.Contains("line: （とっくりゲット）", play.Do("drag 手裏剣 obj_2_rope"));
		Assert.Contains("close-up: とっくり", play.Do("tap textwindow"));
		Assert.Contains("items: メモ(item_2_notes_01)", play.Do("tap up_2_glass"));
		Assert.Contains("items: メモ(item_2_notes_02)", play.Do("tap up_2_notes_01"));
		play.Do("tap close");
		play.Do(Mokuton);
		Assert.Contains("room: 地下牢 (牢屋)", play.Do("tap left"));
		play.Do(Door);
		// Only the start of the line is matched, since it continues past this prefix.
		Assert.Contains("line: （入力_正解_", play.Screen);
		Assert.Contains("line: （扉開ける）", play.Do("tap textwindow"));
		string end = play.Do("tap textwindow");
		Play.AssertCleared(end, 2);
	}

	[Fact]
	public void AWrongLockStringDoesNothing()
	{
		var play = new Play("Stage02");
		play.Do(Opening);
		play.Do("tap obj_2_stairs_door", "tap lock_1", "tap lock_2", "tap lock_3");
		// The two-second wait shows that no line starts late; the view stays on the lock.
		string screen = play.Do("wait 2");
		Assert.Contains("view: 地下の階段の鍵", screen);
		Assert.Contains("lock: さ さ さ", screen);
		Assert.DoesNotContain("line:", screen);
	}

	[Fact]
	public void TheShurikenIsRefusedOffTheRope()
	{
		var play = new Play("Stage02");
		play.Do(Opening);
		play.Do(Shuriken);
		// A drop on the glass is refused: no line starts and the item list stays empty, so the
		// later drop on the rope still works.
		string screen = play.Do("drag 手裏剣 obj_2_glass");
		Assert.DoesNotContain("line:", screen);
		Assert.Contains("items: \n", screen.Replace("\r", ""));
		Assert.Contains("line: （とっくりゲット）", play.Do("drag 手裏剣 obj_2_rope"));
	}

	[Fact]
	public void TheLeftArrowStaysHiddenUntilTheStealth()
	{
		var play = new Play("Stage02");
		play.Do(Opening);
		Assert.DoesNotContain("left", play.Do("look"));
		play.Do(Mokuton);
		Assert.Contains("left", play.Do("look"));
	}
}
