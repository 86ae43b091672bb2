/*
 * Checks that the first load of scene 0 copies a plain saved best time into its encrypted key and
 * sets SoundH and SoundX between 10000 and 39999, and that a second load changes none of them.
 */
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void FirstStartCopiesBestTimesOnceAndUnlocksNothing()
	{
		TestHost.Setup();
		PlayerPrefs.SetFloat("Level3best", 42.5f);
		EngineHost.LoadScene(0);
		EngineHost.Step(2);

		Assert.Equal(42.5f, EncryptedPlayerPrefs.GetFloat("Level3bestH", -1));
		int soundH = EncryptedPlayerPrefs.GetInt("SoundH", -1), soundX = EncryptedPlayerPrefs.GetInt("SoundX", -1);
		Assert.InRange(soundH, 10000, 39999);
		Assert.InRange(soundX, 10000, 39999);

		// The later plain value of 20 is ignored, so the copy happens only on the first start.
		PlayerPrefs.SetFloat("Level3best", 20f);
		EngineHost.LoadScene(0);
		EngineHost.Step(2);
		Assert.Equal(42.5f, EncryptedPlayerPrefs.GetFloat("Level3bestH", -1));
		Assert.Equal(soundH, EncryptedPlayerPrefs.GetInt("SoundH", -1));
		Assert.Equal(soundX, EncryptedPlayerPrefs.GetInt("SoundX", -1));
	}

}
