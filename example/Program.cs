/*
 * Runs the crown boss scripts and then the weapon scripts on the same singleton instances,
 * printing state after each step. CrownBoss sets the level, syncs server time and loads a save of
 * yesterday's win. It then goes from the bus stop through the calendar panel, the notification
 * toggle, engaging and a win to a second win on the same day. Weapons builds each weapon alone and
 * feeds it touches, collisions built by hand and frame steps.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;

/// <summary>
/// Plays Unity's part: builds the scene, steps frames, clicks, touches and collides, and makes the
/// calls that the rest of the game makes, printing what each job gives back.
/// </summary>
public static class Program
{
	/// <summary>
	/// Each step passes 0.1 to Host.RunFrame, so count steps add up to count × 0.1; for example 11
	/// steps give 1.1.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Host.RunFrame(0.1f);
		}
	}

	/// <summary>
	/// Gives the final element FindObjectsOfType returns, or null when none is found, so a caller
	/// reading a field from it needs one to exist.
	/// </summary>
	static T Last<T>() where T : Component
	{
		T[] found = UnityEngine.Object.FindObjectsOfType<T>();
		return found.Length > 0 ? found[found.Length - 1] : null;
	}

	public static void Main()
	{
		CrownBoss();
		Weapons();
	}

	static void CrownBoss()
	{
		Console.WriteLine("== Crown boss ==");
		Scene.BuildCrownBossPrefabs();
		// Level 10 is at least GHConst.LEVEL_UNLOCK_CROWN_BOSS (5); the last step drops it to 1,
		// below that level.
		Singleton<PlayerModel>.instance.level = 10;
		Singleton<HUD>.instance.mainMenu = new GameObject("MainMenu");
		CrownBossModel model = Singleton<CrownBossModel>.instance;
		model.Initialize();

		// This runs before SyncServerTime. When VerifyCrownBossBegin refuses, isCrownBattle stays
		// false and no battle sequence starts; the next line reads the text of the last AlertPanel
		// found.
		Singleton<CrownBossController>.instance.EngageCrownBossBattle();
		Console.WriteLine("Engage before the server sync: battle " + Singleton<CrownBossController>.instance.isCrownBattle + ", alert \"" + Last<AlertPanel>().messageText.text + "\"");
		Last<AlertPanel>().closeButton.Click();

		// On success the server's Unix seconds become the base that GetCurrentTimeUTC adds elapsed
		// real time to.
		Singleton<SecurityModel>.instance.SyncServerTime();
		DateTime now = Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
		Console.WriteLine("Synced to the server: " + Singleton<SecurityModel>.instance.IsSyncedToServer() + ", server time " + now.ToString("u"));
		SaveDict save = new SaveDict();
		// The ticks are stored as text; SaveDict.GetValueOrDefault turns text into the type asked
		// for with Convert.ChangeType and the invariant culture.
		save.Add("lastDefeatedCrownBossDate", now.AddDays(-1).Ticks.ToString());
		save.Add("lastDefeatedCrownBossDayNew", "4");
		save.Add("currentCrownBossDay", "4");
		save.Add("lastDefeatedBossCustomization", "3");
		model.LoadSaveDict(save);
		Console.WriteLine("Save of yesterday's win on day 4 loads as day " + model.currentCrownBossDay);

		CrownBossBusStop busStop = Scene.BuildBusStop();
		// The print dereferences boss, so a BossLWFSprite has to exist after these two steps.
		Frames(2);
		BossLWFSprite boss = Last<BossLWFSprite>();
		Console.WriteLine("Bus stop: boss " + (boss != null) + " in hair " + boss.bossSheet.hairID + " playing " + boss.currentClip + ", countdown " + busStop.timerText.text + " " + busStop.timerText.color);
		// Eleven steps of 0.1 add 1.1, past BossLWFSprite's default clipLength of 1.0, after which
		// a PlayOnce clip gives way to its queued clip.
		Frames(11);
		Console.WriteLine("Bus stop boss then plays " + boss.currentClip);

		busStop.button.Click();
		Frames(1);
		CrownBossPanel panel = Last<CrownBossPanel>();
		Console.WriteLine("Panel: \"" + panel.titleText.text + "\", " + UnityEngine.Object.FindObjectsOfType<CrownBossPanelCalendarItem>().Length + " boxes");
		// Only days 3 to 6 are printed; a box's slot is calendarItemPositions[whichDay - 1], so
		// day 3 reads index 2, and days 1 to 30 fit the 30 slots Scene builds.
		foreach (CrownBossPanelCalendarItem item in Array.FindAll(UnityEngine.Object.FindObjectsOfType<CrownBossPanelCalendarItem>(), box => box.whichDay >= 3 && box.whichDay <= 6))
		{
			tk2dBaseSprite slot = panel.calendarItemPositions[item.whichDay - 1];
			Console.WriteLine("  box " + item.numberText.text + ": icon " + item.rewardIcon.spriteName + " " + item.rewardIcon.color + ", check " + item.checkMarkGO.activeSelf + ", selected " + item.selectedGO.activeSelf + ", slot " + slot.color);
		}
		Console.WriteLine("  info: " + panel.infoColumnDayText.text + " " + panel.rewardIcon.spriteName + " " + panel.rewardAmount.text + ", timer " + panel.infoColumnTimerText.text);
		Array.Find(UnityEngine.Object.FindObjectsOfType<CrownBossPanelCalendarItem>(), box => box.whichDay == 7).button.Click();
		Console.WriteLine("  box 7 clicked, info: " + panel.infoColumnDayText.text + " " + panel.rewardIcon.spriteName + " " + panel.rewardAmount.text);

		// The first click turns notifications off and the second turns them back on; index 0 is
		// then read, so at least one notification must be scheduled.
		panel.notifactionButton.Click();
		Console.WriteLine("  notifications off: yes " + panel.yesSprite.activeSelf + ", no " + panel.noSprite.activeSelf);
		panel.notifactionButton.Click();
		Console.WriteLine("  notifications on: yes " + panel.yesSprite.activeSelf + ", scheduled \"" + NotificationServices.scheduledLocalNotifications[0].alertBody + "\" at " + NotificationServices.scheduledLocalNotifications[0].fireDate);

		panel.enageButton.Click();
		Console.WriteLine("Engage: crown battle " + Singleton<CrownBossController>.instance.isCrownBattle + ", battle sequence " + Singleton<BossBattleController>.instance.isDoingBattleSequence + ", main menu shown " + Singleton<HUD>.instance.mainMenu.activeSelf + ", panel open " + (Last<CrownBossPanel>() != null));

		PlayerModel player = Singleton<PlayerModel>.instance;
		// Gold and diamonds are taken before the win, so the print shows only what
		// VerifyCrownBossBeat added.
		int gold = player.gold, diamonds = player.diamonds;
		model.VerifyCrownBossBeat();
		CrownBossRewardPanel rewardPanel = Last<CrownBossRewardPanel>();
		Console.WriteLine("Crown win on day " + model.lastDefeatedCrownBossDay + ": reward panel " + rewardPanel.rewardIcon.spriteName + " " + rewardPanel.rewardAmount.text + "; weapon parts " + string.Join(", ", Singleton<WeaponModel>.instance.weaponPartCounts) + ", gold +" + (player.gold - gold) + ", diamonds +" + (player.diamonds - diamonds) + "; next look hair " + model.GetCurrentBossCustomization().hairID);
		// Closing calls CleanUpCrownBossBattle, which clears isCrownBattle and ends the battle
		// sequence.
		rewardPanel.closeButton.Click();
		Frames(2);
		Console.WriteLine("Bus stop: boss " + (Last<BossLWFSprite>() != null) + ", countdown " + busStop.timerText.text + " " + busStop.timerText.color + ", crown battle " + Singleton<CrownBossController>.instance.isCrownBattle);

		model.VerifyCrownBossBeat();
		Console.WriteLine("Second win the same day: alert \"" + Last<AlertPanel>().messageText.text + "\", boss available " + model.IsCrownBossAvailable());

		player.level = 1;
		// A new bus stop at level 1, below the unlock level of 5.
		Console.WriteLine("Below the unlock level the bus stop is shown: " + Scene.BuildBusStop().gameObject.activeSelf);
	}

	static void Weapons()
	{
		Console.WriteLine("== Weapons ==");
		GhostBusterGunWeaponManager gun = Scene.BuildGhostBusterGun(new Vector3(100, 0, 0));
		Scene.BuildWall(new Vector3(100, 10, 0), GHConst.TAG_WALL, "Wall");
		Frames(1);
		gun.TouchAction(null, 0, TouchType.Began, new Vector3(100, 15, 5));
		AudioSource loop = gun.GetComponent<AudioSource>();
		Console.WriteLine("Beam gun Began: particles " + gun.basePS.gameObject.activeSelf + "/" + gun.hitPS.gameObject.activeSelf + ", sound " + loop.clip.name + " looping " + loop.loop);
		for (int i = 0; i < 3; i++)
		{
			gun.TouchAction(null, 0, TouchType.Moved, new Vector3(100, 15, 5));
			Console.WriteLine("  Moved: main line end " + gun.mainlr.GetPosition(4) + ", second line end " + gun.secondlr.GetPosition(4) + ", hit particles " + gun.hitPS.transform.localPosition);
		}
		gun.TouchAction(null, 0, TouchType.Ended, new Vector3(100, 15, 5));
		Console.WriteLine("Beam gun Ended: particles " + gun.basePS.gameObject.activeSelf + ", sound looping " + loop.loop);

		GiantBuddhaWeaponManager buddha = Scene.BuildGiantBuddha(2);
		buddha.TouchAction(null, 0, TouchType.Began, new Vector3(50, 5, 0));
		WeaponScript weapon = Last<WeaponScript>();
		Console.WriteLine("Giant Buddha: " + weapon.gameObject.name + " at " + weapon.transform.position + ", level " + weapon.weaponLevel);

		GlowingDiscWeaponScript disc = Scene.BuildGlowingDisc(new Vector3(300, 0, 0), 1);
		Rigidbody discBody = disc.GetComponent<Rigidbody>();
		// Speed 6 equals discSpeed[1], the index matching the level 1 the disc was built with.
		discBody.velocity = new Vector3(6, 0, 0);
		Frames(1);
		// The wall lies 10 units ahead along x; relative velocity (-6, 0, 0) and normal (-1, 0, 0)
		// face back toward the disc.
		Collision hitWall = new Collision { gameObject = Scene.BuildWall(new Vector3(310, 0, 0), GHConst.TAG_WALL, "Wall"), relativeVelocity = new Vector3(-6, 0, 0), contacts = new ContactPoint[] { new ContactPoint { normal = new Vector3(-1, 0, 0) } } };
		disc.gameObject.SendMessage("OnCollisionEnter", hitWall);
		disc.gameObject.SendMessage("OnCollisionExit", hitWall);
		Frames(1);
		Console.WriteLine("Glowing disc bounce: velocity " + discBody.velocity + " (speed " + discBody.velocity.magnitude.ToString("0.0") + "), facing " + (disc.transform.rotation * Vector3.up));

		GrenadeWeaponScript grenade = Scene.BuildGrenade(new Vector3(200, 0, 0), 1);
		Rigidbody crate = Scene.BuildWall(new Vector3(201, 0, 0), "Untagged", "Default").AddComponent<Rigidbody>();
		// Relative velocity (0, -5, 0) has squared speed 25, above each threshold BuildGrenade
		// sets: 4, 9 and 16.
		grenade.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = crate.gameObject, relativeVelocity = new Vector3(0, -5, 0) });
		Console.WriteLine("Grenade impact at speed 5: sound " + Last<AudioSource>().clip.name + ", spin " + grenade.GetComponent<Rigidbody>().angularVelocity);
		// 21 steps of 0.1 total 2.1, past the explosionTime of 2.
		Frames(21);
		Console.WriteLine("Grenade after its timer: removed " + (Last<GrenadeWeaponScript>() == null) + ", explosion " + Last<ParticleSystem>().gameObject.name + ", crate pushed to " + crate.velocity);

		tk2dSprite sprite = Scene.BuildRandomizedSprite("weaponRed", "weaponBlue", "weaponGreen");
		Console.WriteLine("Sprite randomizer: " + sprite.spriteName);
		// With no names, params passes an empty array; the sprite was named "default" before its
		// randomizer woke.
		Console.WriteLine("Sprite randomizer with no names keeps " + Scene.BuildRandomizedSprite().spriteName);
	}
}
