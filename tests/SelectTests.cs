/*
 * Drives the stage select screens through Play and checks what they show, save and do. Flags are
 * written with PlayerPrefs and the scene is reloaded so the screen re-reads them. One test shares
 * a temporary save file between two Play instances. Others check that taps on locked stages or
 * during the camera fade are ignored, and that the tutorial opens once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectTests
{
	/// <summary>
	/// First throws when no loaded object has exactly this name.
	/// </summary>
	static GameObject Find(string name)
	{
		return EngineHost.Objects.First(o => o.name == name);
	}

	[Fact]
	public void TheNextStageIsReleasedAfterAClear()
	{
		var play = new Play("Stage02");
		Assert.Contains("[Result]", play.Do(Stage02Tests.ToClear));
		PlayerPrefs.SetInt("stage2_release", 1);
		// The value is removed right after the screen renders so other tests never see it; while
		// it is 100 the test expects exactly one interstitial show.
		Act.ActData.Values["stselect_showrate"] = 100;
		SceneMerge.LoadLevel("StageSelect");
		// "wait 0" lets the scene queued by LoadLevel come up, and returns its screen.
		string screen = play.Do("wait 0");
		Act.ActData.Values.Clear();
		Assert.Contains("stage 1: ステージ1\nstage 2: ステージ2 (clear)\nstage 3: ステージ3\nstage 4: ？？？？？？\n", screen.Replace("\r", ""));
		Assert.Contains("saved: stage1_release = 1", screen);
		Assert.Equal("op_end", AudioController.Music);
		Assert.Equal(1, AdExtension.AdInterstitial.Instance.ShowCount);
		AudioController.Played.Clear();
		Assert.Contains("[Stage03]", play.Do("tap stage_3"));
		Assert.Contains("btn_move", AudioController.Played);
	}

	[Fact]
	public void WhatOneStartSavesTheNextStartReads()
	{
		// A fresh temporary file keeps the save apart from other runs, and the finally block
		// deletes it even when an assert fails.
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".txt");
		try {
			var play = new Play("Stage02", savefile: file);
			play.Do(Stage02Tests.ToClear);
			play.Shell.Save();
			// Stage 3 is listed as released from the file alone, so the second start does not save
			// it again.
			string screen = new Play("StageSelect", savefile: file).Screen;
			Assert.Contains("stage 3: ステージ3\n", screen.Replace("\r", ""));
			Assert.DoesNotContain("saved: stage3_release", screen);
		}
		finally {
			System.IO.File.Delete(file);
		}
	}

	[Fact]
	public void TheUnityUIScreenShowsTheFlagsAndLoadsAReleasedStage()
	{
		var play = new Play("StageSelectUGUI");
		Assert.Contains("level_1: released\nlevel_2: locked", play.Screen.Replace("\r", ""));
		PlayerPrefs.SetInt("stage2_release", 1);
		PlayerPrefs.SetInt("stage2_clear", 1);
		SceneMerge.LoadLevel("StageSelectUGUI");
		Assert.Contains("level_2: released (clear)\nlevel_3: locked", play.Do("wait 0").Replace("\r", ""));
		Assert.Contains("[StageSelectUGUI]", play.Do("tap stage_3"));
		Assert.Contains("[Stage02]", play.Do("tap stage_2"));
		Assert.Contains("btn_start_next", AudioController.Played);
	}

	[Fact]
	public void ALockedTapOrATapDuringTheFadeIsIgnored()
	{
		var play = new Play("StageSelect");
		Assert.Contains("nothing to tap named stage_2", play.Do("tap stage_2"));
		SceneMerge.LoadLevel("StageSelect");
		// Steps at most 60 frames, so the loop ends even if the fade never starts.
		for (int i = 0; i < 60 && !CameraFade.IsActive; i++) EngineHost.Step();
		Assert.True(CameraFade.IsActive);
		// The first tap during the fade leaves the screen on StageSelect; only the following tap
		// reaches Home.
		Assert.Contains("[StageSelect]", play.Do("tap stage_1"));
		Assert.Contains("[Home]", play.Do("tap stage_1"));
	}

	[Fact]
	public void TheFirstShowOfTheTutorialMarksItSeen()
	{
		var play = new Play("StageSelectUGUI");
		Assert.DoesNotContain("tutorial_close", play.Do("look"));
		Assert.Contains("tutorial: open\nsaved: tutorial = 1", play.Do("tap help").Replace("\r", ""));
		Assert.True(Find("tutorial_text").activeSelf);
		// A value of 1 means the tutorial opens scrolled to its top.
		Assert.Equal(1f, Find("scroll").GetComponent<ScrollRect>().verticalNormalizedPosition);
		SceneMerge.LoadLevel("StageSelectUGUI");
		play.Do("wait 0");
		Assert.DoesNotContain("tutorial_close", play.Do("look"));
		play.Do("tap help");
		Assert.Contains("tutorial: closed", play.Do("tap tutorial_close"));
		Assert.False(Find("tutorial_text").activeSelf);
	}
}
