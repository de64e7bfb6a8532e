using System.Linq;
using UnityEngine;
using EscapeSystem;
using Xunit;

public class Stage03Tests
{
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
		Assert.Contains("no input field on screen", play.Screen);
	}

	[Fact]
	public void ThePanelsFollowTheFingerAndStayOverTheirRange()
	{
		var play = new Play("Stage03");
		play.Do("tap textwindow");
		Assert.Equal((-0.75, 3.8), Drag("obj_3_syouji", 0.25f, 0f));
		Assert.Equal((-0.5, 3.8), Drag("obj_3_syouji", 4f, 1f));
		Assert.Equal((-1.5, 3.8), Drag("obj_3_syouji", -4f, -1f));
		play.Do("tap obj_3_private_room");
		Assert.Equal((0.5, 0.0), Drag("up_3_private_room", 0.5f, 0f));
		Assert.Equal((1.0, 0.0), Drag("up_3_private_room", 5f, 2f));
		Assert.Equal((-1.0, 0.0), Drag("up_3_private_room", -9f, -2f));
	}

	/// <summary>Presses the panel at its centre, moves the finger by (dx, dy) for a frame and lets go;
	/// returns where the panel stays (x, y) once the finger moves on.</summary>
	static (double, double) Drag(string name, float dx, float dy)
	{
		InputEventTrigger trigger = EngineHost.Objects.Select(o => o.GetComponent<InputEventTrigger>()).First(t => t != null);
		Camera camera = EngineHost.Objects.Select(o => o.GetComponent<BgCamera>()).First(c => c != null).GetCamera;
		Transform panel = EngineHost.Objects.First(o => o.name == name).transform;
		Vector3 start = panel.position;
		trigger.Press(camera.WorldToViewportPoint(start));
		trigger.Move(camera.WorldToViewportPoint(start + new Vector3(dx, dy)));
		EngineHost.Step();
		trigger.Release();
		trigger.Move(camera.WorldToViewportPoint(start));
		EngineHost.Step();
		return (System.Math.Round(panel.position.x, 2), System.Math.Round(panel.position.y, 2));
	}
}
