/*
 * Plays Stage03 through Play and checks its lines and items. The Clothes list runs from the
 * opening line to picking up the clothes, which the guard needs before it speaks. The password
 * tests use "type" on the input field. The slide test checks where the panels end up after finger
 * moves, and that their range holds.
 */
using Xunit;

public class Stage03Tests
{
	/// <summary>
	/// The ninja blade is dragged onto the sliding door close-up before the clothes can be tapped.
	/// </summary>
	static readonly string[] Clothes = { "tap textwindow", "tap obj_3_blade", "tap textwindow", "tap close",
		"drag 忍者刀 up_common_c_sliding_door_02", "tap obj_3_clothes", "tap textwindow" };

	[Fact]
	public void PlaysFromItsStartToItsClear()
	{
		var play = new Play("Stage03");
		Assert.Contains("room: 1Fの廊下 (一層)", play.Screen);
		Assert.Contains("line: （ステージ開始時）", play.Screen);
		Assert.Contains("tools: 口寄せ 木遁 手裏剣 (", play.Screen);
		play.Do(Clothes);
		Assert.Contains("line: （見張り）", play.Do("tap obj_3_enemy"));
		play.Do("tap textwindow");
		Assert.Contains("line: （見張りに正解を言う）", play.Do("type かわせみ"));
		string end = play.Do("tap textwindow");
		Play.AssertCleared(end, 3);
	}

	[Fact]
	public void AWrongPasswordIsAnsweredAndMayBeRetried()
	{
		var play = new Play("Stage03");
		play.Do(Clothes);
		play.Do("tap obj_3_enemy", "tap textwindow");
		// A wrong word gets its own line, and the input can be answered again after that line is
		// closed.
		Assert.Contains("line: （見張りに間違いを言う）", play.Do("type たぬき"));
		Assert.DoesNotContain("[Result]", play.Do("tap textwindow"));
		Assert.Contains("line: （見張りに正解を言う）", play.Do("type かわせみ"));
	}

	[Fact]
	public void TheGuardIsSilentBeforeTheClothes()
	{
		var play = new Play("Stage03");
		play.Do("tap textwindow");
		Assert.DoesNotContain("line:", play.Do("tap obj_3_enemy"));
		play.Do("type かわせみ");
		// Typing with no input field shown only reports that fact.
		Assert.Contains("no input field on screen", play.Screen);
	}

	[Fact]
	public void ThePanelsFollowTheFingerAndStayOverTheirRange()
	{
		var play = new Play("Stage03");
		// While the opening line is shown, a slide does not move the panel.
		Assert.DoesNotContain("obj_3_syouji at (-0.75", play.Do("slide obj_3_syouji 0.25 0"));
		play.Do("tap textwindow");
		// Moving 0.25 goes from -1 to -0.75; x is held between -1.5 and -0.5, and y stays at 3.8
		// whatever the vertical move.
		Assert.Contains("obj_3_syouji at (-0.75, 3.8)", play.Do("slide obj_3_syouji 0.25 0"));
		Assert.Contains("obj_3_syouji at (-0.5, 3.8)", play.Do("slide obj_3_syouji 4 1"));
		Assert.Contains("obj_3_syouji at (-1.5, 3.8)", play.Do("slide obj_3_syouji -4 -1"));
		play.Do("tap obj_3_private_room");
		// The close-up panel starts at 0, moves by x only, and is held between -1 and 1.
		Assert.Contains("up_3_private_room at (0.5, 0)", play.Do("slide up_3_private_room 0.5 0"));
		Assert.Contains("up_3_private_room at (1, 0)", play.Do("slide up_3_private_room 5 2"));
		Assert.Contains("up_3_private_room at (-1, 0)", play.Do("slide up_3_private_room -9 -2"));
	}
}
