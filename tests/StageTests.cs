/*
 * Drives Stage02 sessions, and one Stage08 session for the back arrow, through the shared Play
 * harness. The tests check room moves, tap blocking during fades, the character switch across
 * reloads and a sprite alpha tween. EngineHost.Step advances the engine one frame at a time, so
 * the frame counts in the tests are exact.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>StageBehavior's rooms and lines, the menu's character switch, the sprite fade: in Stage02.</summary>
public class StageTests
{
	static Play Opened()
	{
		var play = new Play("Stage02");
		play.Do(Stage02Tests.Opening);
		return play;
	}

	/// <summary>
	/// Each EngineHost.Step call is one frame, and the fade test counts on that.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Step();
	}

	[Fact]
	public void ARoomMoveFadesAndShowsItsLocationAndArrows()
	{
		var play = Opened();
		play.Do(Stage02Tests.Mokuton);
		// Played is emptied so the assertion sees only the move sound.
		AudioController.Played.Clear();
		Assert.Contains("room: 地下牢 (牢屋)", play.Do("tap left"));
		Assert.Contains("btn_move", AudioController.Played);
		// The left arrow is absent in the cell and comes back in the corridor.
		Assert.DoesNotContain("left", play.Do("look"));
		Assert.Contains("room: 地下の廊下 (地下)", play.Do("tap obj_2_prison_door"));
		Assert.Contains("left", play.Do("look"));
	}

	[Fact]
	public void BackGoesOneRoomTowardTheStart()
	{
		var play = new Play("Stage08");
		play.Do("tap textwindow");
		Assert.Contains("room: 大広間 (大広間)", play.Do("tap back"));
		Assert.DoesNotContain("back", play.Do("look"));
		Assert.Contains("room: 隠し部屋 (隠し部屋)", play.Do("tap obj_8_stairs"));
	}

	[Fact]
	public void TapsDuringTheFadeAreIgnored()
	{
		var play = Opened();
		play.Do(Stage02Tests.Mokuton);
		// The tappable actions are invoked directly so that only one frame passes, which keeps the
		// fade active for the second tap. The swallowed shuriken tap then leaves no line.
		play.Shell.Tappables().First(t => t.Key == "left").Value();
		EngineHost.Step();
		Assert.True(CameraFade.IsActive);
		play.Shell.Tappables().First(t => t.Key == "obj_2_shuriken").Value();
		string screen = play.Do("wait 1");
		Assert.Contains("room: 地下牢", screen);
		Assert.DoesNotContain("line:", screen);
	}

	[Fact]
	public void AnItemLinePlaysOncePerSaveTag()
	{
		var play = Opened();
		play.Do(Stage02Tests.Mokuton);
		play.Do("tap left");
		Assert.Contains("line: （アイテム入手時_", play.Do("tap obj_2_straw"));
		play.Do("tap textwindow");
		// A second tap on the same straw shows no line.
		Assert.DoesNotContain("line:", play.Do("tap obj_2_straw"));
	}

	[Fact]
	public void TheCharacterSwitchIsRestoredAfterAReload()
	{
		var play = Opened();
		play.Do("tap menu", "tap hint_slider");
		Assert.True(UI.CharaSwitch.IsChara);
		Assert.Equal(1, PlayerPrefs.GetInt("ischara"));
		Transform slider = EngineHost.Objects.First(o => o.name == "slider").transform;
		Assert.Equal(Vector3.zero, slider.localPosition);

		// A saved reload keeps the switch and the slider at zero, while a fresh play resets the
		// slider to (1, 0).
		new Play("Stage02", saved: true);
		Assert.True(UI.CharaSwitch.IsChara);
		Assert.Equal(Vector3.zero, EngineHost.Objects.First(o => o.name == "slider").transform.localPosition);
		new Play("Stage02");
		Assert.False(UI.CharaSwitch.IsChara);
		Assert.Equal(new Vector3(1f, 0f), EngineHost.Objects.First(o => o.name == "slider").transform.localPosition);
	}

	[Fact]
	public void TheSpriteFadeWaitsItsDelayAndReplays()
	{
		var play = Opened();
		var light = EngineHost.Objects.First(o => o.name == "torch_light").GetComponent<SpriteGroupTweenAlpha>();
		SpriteRenderer torch = light.GetComponentsInChildren<SpriteRenderer>()[0];
		Assert.Equal(1f, torch.color.a);
		int finished = 0;
		light.OnFinish.AddListener(() => finished++);
		// The tween is reset and replayed from a listener-counted start.
		light.ResetParam();
		light.Play();
		// Alpha stays at 1 for 27 frames and sits near half 18 frames later. After 30 more frames
		// it is back at 1, and OnFinish has fired exactly once.
		Frames(27);
		Assert.Equal(1f, torch.color.a);
		Frames(18);
		Assert.InRange(torch.color.a, 0.4f, 0.6f);
		Frames(30);
		Assert.Equal(1f, torch.color.a);
		Assert.Equal(1, finished);
	}
}
