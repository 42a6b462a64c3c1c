/*
 * Drives the crown boss feature end to end through its model, controller, map bus stop, calendar
 * panel, reward panel and alerts, moving time by shifting the server clock offset and advancing
 * frames with Host.RunFrame. The model and controller are shared singletons kept in static fields,
 * so each test leans on the constructor to reset test mode, server reachability, player level and
 * any running crown battle, and parallel runs are turned off for the assembly. A test usually
 * calls Load to set a known save, then opens UI, clicks items and asserts on texts, colours,
 * sprites and rewards.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CrownBossTests
{
	/// <summary>
	/// Shared by every test; xUnit builds a new CrownBossTests instance per test, so the instance
	/// constructor below runs before each one while these singletons keep their state.
	/// </summary>
	static readonly CrownBossModel model = Singleton<CrownBossModel>.instance;
	static readonly CrownBossController controller = Singleton<CrownBossController>.instance;

	/// <summary>
	/// Runs once: builds the crown boss prefabs and the main menu object that engaging a battle
	/// later hides.
	/// </summary>
	static CrownBossTests()
	{
		Scene.BuildCrownBossPrefabs();
		Singleton<HUD>.instance.mainMenu = new GameObject("MainMenu");
	}

	public CrownBossTests()
	{
		GameModel.isTestMode = false;
		ServerAPI.isReachable = true;
		Singleton<PlayerModel>.instance.level = 10;
		// Ends any crown battle an earlier test left running, since engage is refused or greyed
		// while one is active.
		controller.CleanUpCrownBossBattle();
	}

	/// <summary>
	/// Sets the server's clock, syncs to it, and loads a save of a win on lastDay, daysAgo days ago.
	/// </summary>
	static void Load(DateTime serverNow, int daysAgo, int lastDay, int currentDay, int lastLook = -1)
	{
		// Offsets the server clock so it reads serverNow; SyncServerTime must follow so the model
		// works from the new time, before the save is loaded.
		ServerAPI.clockOffset = serverNow - DateTime.UtcNow;
		Singleton<SecurityModel>.instance.SyncServerTime();
		SaveDict save = new SaveDict();
		// The win is stamped daysAgo before serverNow, e.g. serverNow 1 Jan 23:00 with daysAgo 1
		// stores the ticks of 31 Dec 23:00.
		save.Add("lastDefeatedCrownBossDate", serverNow.AddDays(-daysAgo).Ticks);
		save.Add("lastDefeatedCrownBossDayNew", lastDay);
		save.Add("currentCrownBossDay", currentDay);
		save.Add("lastDefeatedBossCustomization", lastLook);
		model.LoadSaveDict(save);
	}

	/// <summary>
	/// Returns the final element of FindObjectsOfType, or null when none exist; tests use it to
	/// reach the panel a call just opened.
	/// </summary>
	static T Last<T>() where T : Component
	{
		T[] found = Object.FindObjectsOfType<T>();
		return found.Length > 0 ? found[found.Length - 1] : null;
	}

	static CrownBossPanel OpenPanel()
	{
		// One 0.1 s frame is run after creating the panel so its texts and calendar are filled
		// before the asserts.
		CrownBossPanel panel = Singleton<PanelModel>.instance.CreateCrownBossPanel();
		Host.RunFrame(0.1f);
		return panel;
	}

	static CrownBossPanelCalendarItem Box(CrownBossPanel panel, int day)
	{
		// Matches only items whose grandparent is this panel, so calendar items of another panel
		// still in the scene are skipped; Array.Find returns null when no day matches.
		return Array.Find(Object.FindObjectsOfType<CrownBossPanelCalendarItem>(), item => item.whichDay == day && item.transform.parent.parent == panel.transform);
	}

	/// <summary>
	/// Half-transparent white, the colour expected on past and beaten days' reward icons.
	/// </summary>
	static Color Faded = new Color(1, 1, 1, 0.5f);

	[Fact]
	public void BusStop_ShowsTodaysBossWithAGreenCountdown_OpensThePanel_AndTurnsRedOnceBeaten()
	{
		// Won yesterday on day 4 at 23:00 server time, so today's boss is up with one hour left,
		// shown as 01:00:00 in green.
		Load(new DateTime(2030, 1, 1, 23, 0, 0), 1, 4, 4, 3);
		CrownBossBusStop stop = Scene.BuildBusStop();
		Host.RunFrame(0.1f);
		Host.RunFrame(0.1f);
		BossLWFSprite boss = Assert.Single(Object.FindObjectsOfType<BossLWFSprite>(), b => b.transform.parent == stop.transform);
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), ps => ps.gameObject.name == "MapCrownBossAppearPS(Clone)");
		Assert.Same(model.GetCurrentBossCustomization(), boss.bossSheet);
		Assert.Equal(HairID.JustinSteven, boss.bossSheet.hairID);
		Assert.Equal("TownWaveStart", boss.currentClip);
		Assert.Equal("01:00:00", stop.timerText.text);
		Assert.Equal(Color.green, stop.timerText.color);
		// After a further second the boss moves from its TownWaveStart clip to TownWaveLoop.
		Host.RunFrame(1f);
		Assert.Equal("TownWaveLoop", boss.currentClip);

		stop.button.Click();
		CrownBossPanel panel = Last<CrownBossPanel>();
		Assert.NotNull(panel);
		panel.Destroy();

		// The reward panel must be closed and a frame run before the boss sprite leaves and the
		// timer turns red.
		model.BeatCrownBoss();
		Last<CrownBossRewardPanel>().closeButton.Click();
		Host.RunFrame(0.1f);
		Assert.DoesNotContain(boss, Object.FindObjectsOfType<BossLWFSprite>());
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), ps => ps.gameObject.name == "MapCrownBossDisappearPS(Clone)");
		Assert.Equal(Color.red, stop.timerText.color);
		Object.Destroy(stop.gameObject);
	}

	[Fact]
	public void BusStop_BelowTheUnlockLevel_HidesAndNeverPolls()
	{
		// One level under the unlock level: the stop hides itself and never writes its timer text,
		// which stays empty.
		Singleton<PlayerModel>.instance.level = GHConst.LEVEL_UNLOCK_CROWN_BOSS - 1;
		CrownBossBusStop stop = Scene.BuildBusStop();
		Host.RunFrame(0.1f);
		Assert.False(stop.gameObject.activeSelf);
		Assert.Equal(string.Empty, stop.timerText.text);
	}

	[Fact]
	public void Panel_ShowsTheCalendarAndInfoColumn_TogglesNotifications_AndEngages()
	{
		// Won yesterday on day 4, so day 5 is offered now; calendarItemPositions is zero-based, so
		// index 4 is day 5.
		Load(new DateTime(2030, 1, 2, 12, 0, 0), 1, 4, 4);
		CrownBossPanel panel = OpenPanel();
		Assert.Equal("Crown Boss : Day 5", panel.titleText.text);
		Assert.Equal("5", Box(panel, 5).numberText.text);
		Assert.Equal(panel.currentDayColour, panel.calendarItemPositions[4].color);
		Assert.True(Box(panel, 5).selectedGO.activeSelf);
		Assert.Equal("Day 5 Reward:", panel.infoColumnDayText.text);
		Assert.Equal("weaponPartJoeBadge", panel.rewardIcon.spriteName);
		Assert.Equal("x1 Joe Badge", panel.rewardAmount.text);
		Assert.Equal("NOW!", panel.infoColumnTimerText.text);

		Box(panel, 7).button.Click();
		Assert.False(Box(panel, 5).selectedGO.activeSelf);
		Assert.True(Box(panel, 7).selectedGO.activeSelf);
		Assert.Equal("Day 7 Reward:", panel.infoColumnDayText.text);
		Assert.Equal("x5 Diamonds", panel.rewardAmount.text);

		// The shared model keeps the notification setting between tests, so a click that switched
		// it off is undone by a second click, ending enabled either way.
		bool wasOn = model.crownBossNotificationsEnabled;
		panel.notifactionButton.Click();
		if (wasOn)
		{
			Assert.True(panel.noSprite.activeSelf);
			panel.notifactionButton.Click();
		}
		Assert.True(panel.yesSprite.activeSelf);
		Assert.False(panel.noSprite.activeSelf);
		// The scheduled notification fires about twelve hours from server noon, i.e. near the next
		// server midnight.
		Assert.InRange(NotificationServices.scheduledLocalNotifications[0].fireDate - DateTime.Now, TimeSpan.FromHours(11.9), new TimeSpan(12, 0, 1));

		panel.enageButton.Click();
		Assert.True(controller.isCrownBattle);
		Assert.Same(model.GetCurrentBossCustomization(), Singleton<BossBattleController>.instance.currentBoss);
		Assert.True(Singleton<BossBattleController>.instance.isDoingBattleSequence);
		Assert.False(Singleton<HUD>.instance.mainMenu.activeSelf);
		Assert.DoesNotContain(panel, Object.FindObjectsOfType<CrownBossPanel>());
	}

	[Fact]
	public void Panel_OnceBeatenOrDuringABattle_GreysEngage_AndCloseRemovesItWithAClick()
	{
		// With a crown battle already engaged, the panel greys its engage button.
		Load(new DateTime(2030, 1, 3, 12, 0, 0), 1, 4, 4);
		controller.EngageCrownBossBattle();
		CrownBossPanel panel = OpenPanel();
		Assert.Equal(Color.gray, panel.engageButtonSprite.color);
		panel.Destroy();
		controller.CleanUpCrownBossBattle();

		// Won today at noon: the timer shows the 12 hours left, counts down one second per second,
		// and an engage click is ignored.
		Load(new DateTime(2030, 1, 3, 12, 0, 0), 0, 4, 4);
		panel = OpenPanel();
		Assert.Equal("12:00:00", panel.infoColumnTimerText.text);
		Host.RunFrame(1f);
		Assert.Equal("11:59:59", panel.infoColumnTimerText.text);
		Assert.Equal(Color.gray, panel.engageButtonSprite.color);
		panel.enageButton.Click();
		Assert.False(controller.isCrownBattle);
		// Running twelve hours crosses server midnight, so the panel moves to day 5, shows NOW!
		// and re-enables engage in white.
		Host.RunFrame(12 * 3600);
		Assert.Equal("Crown Boss : Day 5", panel.titleText.text);
		Assert.Equal("NOW!", panel.infoColumnTimerText.text);
		Assert.True(panel.enageButton.enabled);
		Assert.Equal(Color.white, panel.engageButtonSprite.color);

		// Each click sound adds an AudioSource to the AudioController object, so the count before
		// the close click tells which source is the new one.
		int clicks = AudioController.instance.gameObject.GetComponents<AudioSource>().Length;
		panel.smallCloseButton.Click();
		Assert.DoesNotContain(panel, Object.FindObjectsOfType<CrownBossPanel>());
		AudioSource[] sounds = AudioController.instance.gameObject.GetComponents<AudioSource>();
		Assert.Equal(clicks + 1, sounds.Length);
		Assert.Equal("Sounds/soundButtonClick", sounds[clicks].clip.name);
	}

	[Fact]
	public void CalendarBox_FadesAndChecksPastDaysAndTodayOnceBeaten_WithEachRewardIcon()
	{
		// Won today on day 5, so days 1 to 5 are faded and checked while day 6 is plain.
		Load(new DateTime(2030, 1, 4, 12, 0, 0), 0, 5, 5);
		CrownBossPanel panel = OpenPanel();
		string[] icons = { "goldIcon", "diamondIcon", "gotchaBallClosed", "MapPartRandom", "weaponPartJoeBadge" };
		for (int day = 1; day <= 6; day++)
		{
			// Icons repeat every five days by (day - 1) % 5, so day 6 shows goldIcon like day 1.
			Assert.Equal(icons[(day - 1) % 5], Box(panel, day).rewardIcon.spriteName);
			Assert.Equal(day <= 5 ? Faded : Color.white, Box(panel, day).rewardIcon.color);
			Assert.Equal(day <= 5, Box(panel, day).checkMarkGO.activeSelf);
		}
		panel.Destroy();
	}

	[Fact]
	public void Model_WinThroughTheServer_RewardsStampsTheDayAndMovesTheLook_AndTheSaveKeepsIt()
	{
		DateTime now = new DateTime(2030, 2, 1, 10, 0, 0);
		// Won yesterday on day 0 with look 9, so the verify grants day 1, worth 500 gold.
		Load(now, 1, 0, 0, 9);
		int gold = Singleton<PlayerModel>.instance.gold;
		model.VerifyCrownBossBeat();
		Assert.Equal(gold + 500, Singleton<PlayerModel>.instance.gold);
		Assert.Equal("x500 Gold", Last<CrownBossRewardPanel>().rewardAmount.text);
		Assert.Equal(1, model.lastDefeatedCrownBossDay);
		Assert.Equal(now, model.lastDefeatedCrownBossDate);
		Assert.Equal(ClothingID.DaveLegal, model.GetCurrentBossCustomization().clothingID);
		Assert.False(model.IsCrownBossAvailable());
		Assert.True(model.IsCurrentCrownBossDefeated());
		Last<CrownBossRewardPanel>().closeButton.Click();

		// Every saved value is turned into a string and loaded over a different state, checking
		// that LoadSaveDict reads string values and replaces what was loaded before.
		SaveDict asText = new SaveDict();
		foreach (var pair in model.GetSaveDict())
		{
			asText.Add(pair.Key, pair.Value.ToString());
		}
		Load(now, 5, 9, 9);
		model.LoadSaveDict(asText);
		Assert.Equal(now, model.lastDefeatedCrownBossDate);
		Assert.Equal(1, model.lastDefeatedCrownBossDay);
		Assert.Equal(1, model.currentCrownBossDay);
		Assert.Equal(ClothingID.DaveLegal, model.GetCurrentBossCustomization().clothingID);
	}

	/// <summary>
	/// Rows are daysAgo, lastDay, savedDay, expectedDay: a win yesterday on day 7 advances to 8, a
	/// gap of three days or a date in the future resets to 1, a win on day 30 wraps to 1, and a win
	/// today keeps the day.
	/// </summary>
	[Theory]
	[InlineData(-2, 7, 7, 1)]
	[InlineData(3, 7, 7, 1)]
	[InlineData(1, 7, 7, 8)]
	[InlineData(1, 7, 8, 8)]
	[InlineData(1, 30, 30, 1)]
	[InlineData(0, 7, 7, 7)]
	[InlineData(0, 0, -3, 1)]
	public void Model_LoadRollsTheStreakDayOver(int daysAgo, int lastDay, int savedDay, int expectedDay)
	{
		Load(new DateTime(2030, 3, 10, 12, 0, 0), daysAgo, lastDay, savedDay);
		Assert.Equal(expectedDay, model.currentCrownBossDay);
		// A win dated in the future is cleared to zero ticks; any other date is kept as saved.
		Assert.Equal(daysAgo < 0 ? 0L : new DateTime(2030, 3, 10, 12, 0, 0).AddDays(-daysAgo).Ticks, model.lastDefeatedCrownBossDate.Ticks);
	}

	[Fact]
	public void Model_CheckCrownBossDay_WaitsForTheCrownBattleToEnd_AndCountsDownToOneSecondPastMidnight()
	{
		Load(new DateTime(2030, 3, 11, 23, 0, 0), 1, 6, 7);
		// At 23:00 the countdown reads 1:00:01, so the target lies one second past midnight.
		Assert.Equal(new TimeSpan(1, 0, 1), model.GetCurrentTimeSpan());
		controller.EngageCrownBossBattle();
		Assert.True(controller.isCrownBattle);
		// After 3601 s midnight has passed, yet the check leaves day 7 while the crown battle
		// runs; once it is cleaned up, the same check rolls the day over, here to 1.
		Host.RunFrame(3601f);
		model.CheckCrownBossDay();
		Assert.Equal(7, model.currentCrownBossDay);
		controller.CleanUpCrownBossBattle();
		model.CheckCrownBossDay();
		Assert.Equal(1, model.currentCrownBossDay);
	}

	[Fact]
	public void Model_WithoutAServerSync_EngageIsRefusedWithAnAlert()
	{
		Load(new DateTime(2030, 3, 12, 12, 0, 0), 1, 4, 4);
		// Syncing while the server is unreachable leaves no server time, so engage is refused with
		// an alert.
		ServerAPI.isReachable = false;
		Singleton<SecurityModel>.instance.SyncServerTime();
		controller.EngageCrownBossBattle();
		Assert.False(controller.isCrownBattle);
		Assert.Equal("The crown boss needs an internet connection.", Last<AlertPanel>().messageText.text);
		Last<AlertPanel>().closeButton.Click();
	}

	[Fact]
	public void Model_ASecondWinIsRefused_AndAnUnreachableServerLeavesTheBossFree()
	{
		Load(new DateTime(2030, 3, 13, 12, 0, 0), 1, 4, 4);
		ServerAPI.isReachable = false;
		controller.EngageCrownBossBattle();
		// A failed verify shows an alert, keeps the boss available and ends the battle.
		model.VerifyCrownBossBeat();
		Assert.Equal("The crown boss win could not be verified.", Last<AlertPanel>().messageText.text);
		Last<AlertPanel>().closeButton.Click();
		Assert.True(model.IsCrownBossAvailable());
		Assert.False(controller.isCrownBattle);

		ServerAPI.isReachable = true;
		model.VerifyCrownBossBeat();
		Last<CrownBossRewardPanel>().closeButton.Click();
		// Reloading the save from before the win offers day 5 again, yet the second verify is
		// refused: no Joe Badge is granted, the day stays 4 and the boss is no longer available.
		Load(new DateTime(2030, 3, 13, 12, 0, 0), 1, 4, 4);
		controller.EngageCrownBossBattle();
		int badges = Singleton<WeaponModel>.instance.weaponPartCounts[WeaponPartID.JoeBadge];
		model.VerifyCrownBossBeat();
		Assert.Equal("The crown boss win could not be verified.", Last<AlertPanel>().messageText.text);
		Last<AlertPanel>().closeButton.Click();
		Assert.Equal(badges, Singleton<WeaponModel>.instance.weaponPartCounts[WeaponPartID.JoeBadge]);
		Assert.False(model.IsCrownBossAvailable());
		Assert.Equal(4, model.lastDefeatedCrownBossDay);
		Assert.False(controller.isCrownBattle);
	}

	[Theory]
	[InlineData(1, 500, 0, 0, 0, 0)]
	[InlineData(2, 0, 5, 0, 0, 0)]
	[InlineData(3, 0, 0, 3, 0, 0)]
	[InlineData(4, 0, 0, 0, 2, 0)]
	[InlineData(5, 0, 0, 0, 0, 1)]
	public void Model_EachRewardTypeIsGranted(int day, int gold, int diamonds, int commonParts, int mapParts, int badges)
	{
		// Won yesterday on day - 1, so the reward under test is that of day.
		Load(new DateTime(2030, 4, 1, 12, 0, 0), 1, day - 1, day - 1);
		PlayerModel player = Singleton<PlayerModel>.instance;
		int[] before = { player.gold, player.diamonds, Parts("CommonPart"), Parts("MapPart"), Parts("JoeBadge") };
		model.BeatCrownBoss();
		Last<CrownBossRewardPanel>().closeButton.Click();
		Assert.Equal(new int[] { gold, diamonds, commonParts, mapParts, badges },
			new int[] { player.gold - before[0], player.diamonds - before[1], Parts("CommonPart") - before[2], Parts("MapPart") - before[3], Parts("JoeBadge") - before[4] });
	}

	/// <summary>
	/// Sums the counts of every weapon part whose ID name starts with kind, e.g. all IDs beginning
	/// with CommonPart.
	/// </summary>
	static int Parts(string kind)
	{
		int count = 0;
		foreach (var pair in Singleton<WeaponModel>.instance.weaponPartCounts)
		{
			count += pair.Key.ToString().StartsWith(kind) ? pair.Value : 0;
		}
		return count;
	}

	[Fact]
	public void Model_TestModeWinsWithoutTheServer_AndItsDebugCallsWork()
	{
		Load(new DateTime(2030, 4, 2, 12, 0, 0), 1, 29, 29);
		GameModel.isTestMode = true;
		ServerAPI.isReachable = false;
		// In test mode a win counts with the server unreachable, moving day 29 to 30;
		// IncreaseRewardDay then wraps 30 to 1.
		model.VerifyCrownBossBeat();
		Last<CrownBossRewardPanel>().closeButton.Click();
		Assert.Equal(30, model.lastDefeatedCrownBossDay);
		model.ClearLastDefeatTime();
		Assert.True(model.IsCrownBossAvailable());
		model.IncreaseRewardDay();
		Assert.Equal(1, model.currentCrownBossDay);
	}

	[Fact]
	public void Model_TheRewardTableHasEveryDay_AndAMissingDayGivesOneGoldWithAnError()
	{
		model.Initialize();
		Assert.Equal(30, model.dailyRewardInfos.Count);
		foreach (CrownBossModel.CrownBossRewardType type in Enum.GetValues(typeof(CrownBossModel.CrownBossRewardType)))
		{
			Assert.Contains(model.dailyRewardInfos.Values, info => info.crownBossRewardType == type);
		}
		// Console.Error is swapped for a StringWriter to capture the error message, then restored
		// before asserting.
		StringWriter errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		CrownBossModel.DailyCrownBossRewardInfo missing = model.GetDailyCrownBossReward(31);
		Console.SetError(console);
		Assert.Equal(CrownBossModel.CrownBossRewardType.Gold, missing.crownBossRewardType);
		Assert.Equal(1, missing.rewardAmount);
		Assert.Contains("Day 31 is not a valid day", errors.ToString());
	}
}
