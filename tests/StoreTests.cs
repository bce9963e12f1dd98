/*
 * Tests the store panel in the main menu. Button clicks and ad results are driven through program
 * commands, and the checks cover coin text, pack video counters, rewards and the back button.
 * `Store` looks up the newest `StoreSelection` object each time it is called.
 */
using Xunit;

public class StoreTests : Scene {
	static StoreSelection Store () {
		return O ("StoreSelection").GetComponent<StoreSelection> ();
	}

	[Fact]
	public void StoreShowsCoinsAndPackProgress () {
		Run ("pref Coins 120", "pref FirstPack 2", "load MainMenu");
		Assert.Equal ("120", Store ().coinsText.text);
		Assert.Equal ("2/3", Store ().pack1.text);
		Assert.Equal ("0/5", Store ().pack2.text);
		Assert.Equal ("0/10", Store ().pack3.text);
	}

	[Theory]
	[InlineData ("FirstPackVideo", "FirstPack", 3, 100)]
	[InlineData ("SecondPackVideo", "SecondPack", 5, 250)]
	[InlineData ("ThirdPackVideo", "ThirdPack", 10, 600)]
	public void PackVideoCountsAndPaysOnTheLastOne (string button, string pack, int videos, int coins) {
		// Only the first click's ad finishes, since that is the default result, so the counter is
		// 1. The skipped and failed ads add nothing, and no coins are paid.
		Run ("load MainMenu", "click " + button, "ad Skipped", "click " + button, "ad Failed", "click " + button);
		Assert.Equal (1, typeof (Preferences).GetProperty (pack).GetValue (Preferences.Instance));
		Assert.Equal (0, Preferences.Instance.Coins);
		// With the counter one short, for example 2 of 3, one more finished video resets it to 0
		// and pays the pack's coins.
		Run ("pref " + pack + " " + (videos - 1), "click " + button);
		Assert.Equal (0, typeof (Preferences).GetProperty (pack).GetValue (Preferences.Instance));
		Assert.Equal (coins, Preferences.Instance.Coins);
	}

	[Fact]
	public void RewardedVideoGivesFiftyCoins () {
		// The skipped second video pays nothing, so the 50 coins come from the first click alone.
		Run ("load MainMenu", "click BtnRewardedVideo", "ad Skipped", "click BtnRewardedVideo");
		Assert.Equal (50, Preferences.Instance.Coins);
	}

	[Fact]
	public void BackHidesTheStore () {
		Run ("load MainMenu", "click BackBtn");
		Assert.False (Store ().StorePanel.activeSelf);
		Assert.True (Store ().MainMenu.activeSelf);
	}
}
