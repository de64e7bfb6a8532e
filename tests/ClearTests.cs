/*
 * Checks that clearing Stage02 stores its clear flag and releases stage 3, while leaving stage 1's
 * keys alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClearTests
{
	[Fact]
	public void ClearingAStageSavesItAndReleasesTheNext()
	{
		new Play("Stage02");
		// The first loaded object with a StageClear component is the one that writes the flags.
		EngineHost.Objects.Select(o => o.GetComponent<EscapeSystem.StageClear>()).First(c => c != null).SetData();
		Assert.Equal(1, PlayerPrefs.GetInt("stage2_clear"));
		Assert.Equal(1, PlayerPrefs.GetInt("stage3_release"));
		Assert.False(PlayerPrefs.HasKey("stage1_clear"));
	}
}
