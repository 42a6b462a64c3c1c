/*
 * Tracks a daily boss challenge: the player's day in a 30-day reward cycle, the date the boss was
 * last beaten, and which of ten outfits the next boss wears. Initialize builds the per-day reward
 * table from the CrownBossRewardInfo info doc. LoadSaveDict calls Initialize, restores the saved
 * fields, then advances or resets the cycle day from the whole-day gap between the last defeat and
 * the time SecurityModel reports. A finished fight goes through VerifyCrownBossBeat to the server,
 * which leads to BeatCrownBoss, BeatCrownBossNoReward or BeatBossNoInternet. Recording the defeat
 * date locks the boss until the next UTC date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CrownBossModel : Singleton<CrownBossModel> , ISavable {
	
	/// <summary>
	/// Guards Initialize so the reward table is built and the defaults are set only once;
	/// LoadSaveDict depends on it to fill dailyRewardInfos before any lookup.
	/// </summary>
	private bool initialized = false;
		
	/// <summary>
	/// A UTC time from SecurityModel, saved as ticks. Only its date part is compared, so any defeat
	/// time on a given date locks the boss for that whole date.
	/// </summary>
	public DateTime lastDefeatedCrownBossDate{ get; private set; }
	/// <summary>
	/// Cycle day on which the boss was last beaten. Comparing it with currentCrownBossDay tells
	/// whether a one-day gap has already advanced the day. It is saved under the key
	/// "lastDefeatedCrownBossDayNew".
	/// </summary>
	public int lastDefeatedCrownBossDay{ get; private set; }
	public bool crownBossNotificationsEnabled{ get; private set; }
	/// <summary>
	/// Runs 1 to 30, wraps from 30 back to 1, and drops to 1 after a missed day; the panel uses it
	/// minus one as a calendar index.
	/// </summary>
	public int currentCrownBossDay{ get; private set; }
	
	/// <summary>
	/// Index into crownBossCustomizations. It is not saved; LoadSaveDict rebuilds it as the last
	/// defeated index plus one, wrapping to 0.
	/// </summary>
	public int currentBossCustomization{ get; private set; }
	public int lastDefeatedBossCustomization{ get; private set; }
	/// <summary>
	/// Ten outfits, used in order with one step per rewarded defeat and wrapping after the last.
	/// </summary>
	private BossInfo[] crownBossCustomizations  = new BossInfo[]{
		new BossInfo(BossID.Custom, SkinID.White, ClothingID.JoeOffice, ShoeID.JoeOffice, BeardID.JoeOffice, EyeID.JoeOffice, HairID.JoeOffice,
					NoseID.None, FaceBlemishID.None, HatID.CrownJoe, GlassesID.None, MouthID.JoeOffice, BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.DaveLegal,ShoeID.CarloPunk,BeardID.JoeOffice,EyeID.JoeOffice,HairID.JoeOffice,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.DickLaughing,ShoeID.JoeDevil,BeardID.JoeOffice,EyeID.JoeOffice,HairID.DmitryRudolph,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.LennieGraveRobber,ShoeID.GitaR1D1,BeardID.JoeOffice,EyeID.JoeOffice,HairID.ChrisFreeman,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.CarloVamp,ShoeID.CarloBully,BeardID.JoeOffice,EyeID.JoeOffice,HairID.JustinSteven,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.BorisDwarf,ShoeID.JoeGrandpa,BeardID.JoeOffice,EyeID.JoeOffice,HairID.JoeOffice,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.JackWizard,ShoeID.JoeRobo,BeardID.JoeOffice,EyeID.JoeOffice,HairID.MarkOldman,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.DickPrince,ShoeID.IanScientist,BeardID.JoeOffice,EyeID.JoeOffice,HairID.AlisonChatty,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.AlwinMerman,ShoeID.CarloChef,BeardID.JoeOffice,EyeID.JoeOffice,HairID.JoeZeus,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default),
		new BossInfo(BossID.Custom,SkinID.White,ClothingID.ChrisRichDude,ShoeID.SatoCavity,BeardID.JoeOffice,EyeID.JoeOffice,HairID.EastMonkey,
					NoseID.None,FaceBlemishID.None,HatID.CrownJoe,GlassesID.None,MouthID.JoeOffice,BossVoiceID.Default)
	};
	
	/// <summary>
	/// Keyed by the Day column of the info doc and filled only by Initialize, so it is null until
	/// Initialize runs.
	/// </summary>
	public Dictionary<int,DailyCrownBossRewardInfo> dailyRewardInfos;
	
	public struct DailyCrownBossRewardInfo
	{
		public int rewardDay;
		public CrownBossRewardType crownBossRewardType;
		public int rewardAmount;

		public DailyCrownBossRewardInfo(int rewardDay,CrownBossRewardType crownBossRewardType,int rewardAmount)
		{
			this.rewardDay = rewardDay;
			this.crownBossRewardType = crownBossRewardType;
			this.rewardAmount = rewardAmount;
		}
	}
	
	public enum CrownBossRewardType
	{
		WeaponPart,
		MapPart,
		Diamond,
		Gold,
		JoeBadge,
	}
	
	/// <summary>
	/// currentBossCustomization is left out because LoadSaveDict derives it from
	/// lastDefeatedBossCustomization.
	/// </summary>
	public SaveDict GetSaveDict()
	{
		SaveDict saveDict = new SaveDict();
		saveDict.Add("lastDefeatedCrownBossDate",lastDefeatedCrownBossDate.Ticks);	
		saveDict.Add("lastDefeatedCrownBossDayNew",lastDefeatedCrownBossDay);
		saveDict.Add("lastDefeatedBossCustomization",lastDefeatedBossCustomization);
		saveDict.Add("crownBossNotificationsEnabled",crownBossNotificationsEnabled);
		saveDict.Add("currentCrownBossDay",currentCrownBossDay);
		return saveDict;
	}
	
	public void LoadSaveDict(SaveDict saveDict)
	{
		if (!initialized)
		{
			Initialize();
		}
		
		crownBossNotificationsEnabled = saveDict.GetValueOrDefault("crownBossNotificationsEnabled",crownBossNotificationsEnabled);
		// A missing key gives tick 0, the earliest DateTime, so the day gap below comes out large
		// and the cycle restarts at day 1.
		lastDefeatedCrownBossDate = new DateTime(saveDict.GetValueOrDefault("lastDefeatedCrownBossDate",0L));
		lastDefeatedCrownBossDay = saveDict.GetValueOrDefault("lastDefeatedCrownBossDayNew",0);
		// The default of -1 makes the derived current index 0, the first outfit, when no defeat
		// was ever saved.
		lastDefeatedBossCustomization = saveDict.GetValueOrDefault("lastDefeatedBossCustomization",-1);
		currentBossCustomization = lastDefeatedBossCustomization + 1;
		if (currentBossCustomization >= crownBossCustomizations.Length)
		{
			currentBossCustomization = 0;
		}
		currentCrownBossDay = saveDict.GetValueOrDefault("currentCrownBossDay",1);

		// Both sides are cut to midnight, so the span is a whole number of days. For example, a
		// defeat at 23:50 and a load at 00:10 the next day give 1.
		TimeSpan timeBetweenLastDayAndNow = GetSecureNow().Date - lastDefeatedCrownBossDate.Date;
		int dayCountBewteenDefeats = (int)Mathf.Floor((float)timeBetweenLastDayAndNow.TotalDays);
		
		if (GameModel.isTestMode)
		{
			Debug.Log("Last defeated crown boss day: " + lastDefeatedCrownBossDay);
		}
	
		if (GameModel.isTestMode)
		{
			Debug.Log("Last saved current crown boss day: " + currentCrownBossDay + ", Days between last deafeat and now: " + dayCountBewteenDefeats);
		}
	
		// A defeat date later than now, as when the device clock runs behind the saved time, is
		// cleared and the cycle restarts at day 1.
		if (lastDefeatedCrownBossDate.Ticks > GetSecureNow().Ticks)
		{
			Debug.Log("Last defeated crown boss greater than now!");
			lastDefeatedCrownBossDate = new DateTime(0L);
			currentCrownBossDay = 1;
		}
		else if(dayCountBewteenDefeats > 1)
		{
			currentCrownBossDay = 1;	
			if (GameModel.isTestMode)
			{
				Debug.Log("reset crown boss day, days greater than 1");
			}
		}
		else if(dayCountBewteenDefeats == 1)
		{
			// Equal means yesterday's defeat was on the current day, so the cycle moves on. For
			// example, a player who beat day 5 yesterday loads today on day 6. If the two differ,
			// the day was already moved forward before saving, for instance by CheckCrownBossDay.
			if (currentCrownBossDay == lastDefeatedCrownBossDay)
			{
				currentCrownBossDay +=1;
				// Day 30 plus one gives 31, which wraps to 1.
				if (currentCrownBossDay > 30)
				{
					currentCrownBossDay = 1;
				}
				if (GameModel.isTestMode)
				{
					Debug.Log("increase crown boss day");
				}
			}
			else
			{
				if (GameModel.isTestMode)
				{
					Debug.Log("day difference is 1, but we already increased the day");
				}
			}
		}
		else //same day
		{
			if (GameModel.isTestMode)
			{
				Debug.Log("same crown boss day");
			}
		} 
		
		// Keeps the day at least 1, since the panel indexes its calendar with the day minus one.
		if (currentCrownBossDay < 1)
		{
			currentCrownBossDay = 1;
		}
	}
	
	/// <summary>
	/// Applies the same gap rules as LoadSaveDict to the in-memory values, without the future-date
	/// check. The panel calls it when it opens and again when its countdown ends.
	/// </summary>
	public void CheckCrownBossDay()
	{
		if (Singleton<CrownBossController>.instance.isCrownBattle)
		{
			//dont do anything, when they go out then update the crown boss
			return;	
		}
		
		// A second call on the same date sees a gap of 0, and after advancing currentCrownBossDay
		// no longer equals lastDefeatedCrownBossDay, so repeated calls on one day never advance
		// the day twice.
		TimeSpan timeBetweenLastDayAndNow = GetSecureNow().Date - lastDefeatedCrownBossDate.Date;
		int dayCountBewteenDefeats = (int)Mathf.Floor((float)timeBetweenLastDayAndNow.TotalDays);
		
		if (GameModel.isTestMode)
		{
			Debug.Log("Last defeated crown boss day: " + lastDefeatedCrownBossDay);
		}
	
		if (GameModel.isTestMode)
		{
			Debug.Log("Last saved current crown boss day: " + currentCrownBossDay + ", Days between last deafeat and now: " + dayCountBewteenDefeats);
		}
	
		if(dayCountBewteenDefeats > 1)
		{
			currentCrownBossDay = 1;	
			if (GameModel.isTestMode)
			{
				Debug.Log("reset crown boss day, days greater than 1");
			}
		}
		else if(dayCountBewteenDefeats == 1)
		{
			if (currentCrownBossDay == lastDefeatedCrownBossDay)
			{
				currentCrownBossDay +=1;
				if (currentCrownBossDay > 30)
				{
					currentCrownBossDay = 1;
				}
				if (GameModel.isTestMode)
				{
					Debug.Log("increase crown boss day");
				}
			}
			else
			{
				if (GameModel.isTestMode)
				{
					Debug.Log("day difference is 1, but we already increased the day");
				}
			}
		}
		else //same day
		{
			if (GameModel.isTestMode)
			{
				Debug.Log("same crown boss day");
			}
		} 
		
		if (currentCrownBossDay < 1)
		{
			currentCrownBossDay = 1;
		}
	}
	
		
	/// <summary>
	/// Sets fresh defaults and loads the reward rows. A row whose Day, RewardType or Amount cell
	/// fails to parse is logged and skipped. A Day that appears twice makes Dictionary.Add throw.
	/// </summary>
	public void Initialize()
	{
		//already initialized
		if (initialized)
		{
			return;
		}
		
		currentCrownBossDay = 1;
		lastDefeatedCrownBossDay = 0;
		crownBossNotificationsEnabled = true;
		initialized = true;
		dailyRewardInfos = new Dictionary<int, DailyCrownBossRewardInfo>();
		InfoDoc infoDoc = InfoDocs.GetInfoDoc("CrownBossRewardInfo");
		foreach (InfoDocRow infoDocRow in infoDoc)
		{
			int rewardDay;
			if (!infoDocRow.TryGetCell<int>("Day",out rewardDay))
			{
				Debug.LogError("Reward day parsing failed.");
				continue;
			}
			CrownBossRewardType rewardType;
			if (!infoDocRow.TryGetCell("RewardType",out rewardType))
			{
				Debug.LogError("CrownBossRewardType parsing failed at " + rewardDay);
				continue;
			}
			int rewardAmount;
			if (!infoDocRow.TryGetCell<int>("Amount",out rewardAmount))
			{
				Debug.LogError("Amount parsing failed at " + rewardDay);
				continue;
			}
				
			DailyCrownBossRewardInfo newRewardData = new DailyCrownBossRewardInfo(rewardDay,rewardType,rewardAmount);
			dailyRewardInfos.Add(rewardDay,newRewardData);
		}
	}
	
	/// <summary>
	/// A day with no reward row is logged and answered with one gold, so the panel and the reward
	/// step still get a value.
	/// </summary>
	public DailyCrownBossRewardInfo GetDailyCrownBossReward(int day)
	{
		if (dailyRewardInfos.ContainsKey(day))
		{
			return dailyRewardInfos[day];
		}
		else
		{
			Debug.LogError("Day " + day + " is not a valid day");
			return new DailyCrownBossRewardInfo(day,CrownBossRewardType.Gold,1);
		}
	}
	
	

	/// <summary>
	/// Test mode only. Tick 0 puts the last defeat on an earlier date, so the boss becomes
	/// available again today.
	/// </summary>
	public void ClearLastDefeatTime()
	{
		if (GameModel.isTestMode)
		{
			Debug.Log("Resetting crown boss defeat");
			lastDefeatedCrownBossDate = new DateTime(0);
		}
	}
	
	/// <summary>
	/// Test mode only. This moves the cycle day by hand with the same 30-to-1 wrap.
	/// </summary>
	public void IncreaseRewardDay()
	{
		if (GameModel.isTestMode)
		{
			currentCrownBossDay += 1;
			if (currentCrownBossDay > 30)
			{
				currentCrownBossDay = 1;
			}
			Debug.Log("Crown boss day now " + currentCrownBossDay);
		}
	}
	
	/// <summary>
	/// Test mode rewards at once. Otherwise the server's answer decides: a success with "valid"
	/// true gives the reward; a success without it records the defeat with no reward; a failed
	/// request only alerts and cleans up. A missing "valid" counts as false.
	/// </summary>
	public void VerifyCrownBossBeat()
	{
		if(GameModel.isTestMode)
		{
			BeatCrownBoss();
		}
		else
		{
			ServerAPI.VerifyCrownBoss(delegate(ServerResponse response) {
				// The reply is checked in its callback, so the reward arrives after the network
				// round trip, not when this method returns.
				if (response.IsSuccess && response.GetBool("valid", false)) {
					BeatCrownBoss();
				} else if (response.IsSuccess && !response.GetBool("valid", false)) {
					BeatCrownBossNoReward();
				} else {
					BeatBossNoInternet();
				}
			});	
		}
	}
	
	/// <summary>
	/// Takes the time first and opens the reward panel with the current day before any state
	/// changes. It then grants the reward by type, steps the outfit, and records the date and day.
	/// The cycle day itself is not advanced here; the next date's CheckCrownBossDay or LoadSaveDict
	/// does that, because lastDefeatedCrownBossDay then equals currentCrownBossDay.
	/// </summary>
	public void BeatCrownBoss()
	{
		if (GameModel.isTestMode)
		{
			Debug.Log("crown boss beat okay");
		}
			
		DateTime secureNow = GetSecureNow(); 
		Singleton<PanelModel>.instance.CreateCrownBossRewardPanel(currentCrownBossDay);
			
		DailyCrownBossRewardInfo rewardInfo = GetDailyCrownBossReward(currentCrownBossDay);
		
		if (rewardInfo.crownBossRewardType == CrownBossRewardType.JoeBadge)
		{
			if(GameModel.isTestMode)
			{
				Debug.Log("Reward player " +rewardInfo.rewardAmount + " joe badge");
			}
			Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(WeaponPartID.JoeBadge, rewardInfo.rewardAmount);
		}
		else if (rewardInfo.crownBossRewardType == CrownBossRewardType.Diamond)
		{
			if(GameModel.isTestMode)
			{
				Debug.Log("Reward player " + rewardInfo.rewardAmount + " diamonds");
			}
			Singleton<PlayerModel>.instance.AddDiamond(rewardInfo.rewardAmount);
		}
		else if (rewardInfo.crownBossRewardType == CrownBossRewardType.Gold)
		{
			if(GameModel.isTestMode)
			{
				Debug.Log("Reward player " + rewardInfo.rewardAmount + " gold");
			}
			Singleton<PlayerModel>.instance.AddGold(rewardInfo.rewardAmount);
		}
		else if (rewardInfo.crownBossRewardType == CrownBossRewardType.MapPart)
		{
			if(GameModel.isTestMode)
			{
				Debug.Log("Reward player " + rewardInfo.rewardAmount + " random map parts");
			}
			
			// Each map part is drawn separately, so an amount of 3 makes three draws, which may
			// repeat a part.
			for(int i=0;i<rewardInfo.rewardAmount;i++)
			{
				WeaponPartID weaponPartID = Singleton<WeaponModel>.instance.GetCrownRewardRandomMapPart();
				if(GameModel.isTestMode)
				{
					Debug.Log("give player "+weaponPartID+" map parts");
				}
				Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(weaponPartID, 1);
			}
		}
		else if (rewardInfo.crownBossRewardType == CrownBossRewardType.WeaponPart)
		{
			if(GameModel.isTestMode)
			{
				Debug.Log("Reward player " + rewardInfo.rewardAmount + " random weapon parts");
			}
			for(int i=0;i<rewardInfo.rewardAmount;i++)
			{
				Singleton<WeaponModel>.instance.UpdateWeaponPartCountByOffset(Singleton<WeaponModel>.instance.GetRandomCommonPart(), 1);
			}
		}
			
		// For example, with index 9, the last index becomes 9 and the current index becomes 10,
		// which wraps to 0.
		lastDefeatedBossCustomization = currentBossCustomization;
		currentBossCustomization++;
		if (currentBossCustomization >= crownBossCustomizations.Length)
		{
			currentBossCustomization = 0;
		}
		
		lastDefeatedCrownBossDate = secureNow;
		lastDefeatedCrownBossDay = currentCrownBossDay;
	}
	
	/// <summary>
	/// Records today's date, so the boss stays locked until tomorrow. lastDefeatedCrownBossDay and
	/// the outfit are left unchanged, and the battle is cleaned up.
	/// </summary>
	public void BeatCrownBossNoReward()
	{
		if (GameModel.isTestMode)
		{
			Debug.Log("cheater detected");
		}
		Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_ERROR"), AlertPanelSize.Normal);
		lastDefeatedCrownBossDate = GetSecureNow();
		Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
	}
	
	/// <summary>
	/// The defeat date is left alone, so the boss stays available and the player can fight again
	/// today.
	/// </summary>
	public void BeatBossNoInternet()
	{
		if (GameModel.isTestMode)
		{
			Debug.Log("no internet");
		}
		
		Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_ERROR"), AlertPanelSize.Normal);
		Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
	}
	
	/// <summary>
	/// True whenever the current UTC date differs from the last defeat date.
	/// </summary>
	public bool IsCrownBossAvailable()
	{
		return GetSecureNow().Date == lastDefeatedCrownBossDate.Date ? false : true;
	}
	
	public bool IsCurrentCrownBossDefeated()
	{
		return GetSecureNow().Date == lastDefeatedCrownBossDate.Date ? true : false;
	}
	
	public void ToggleCrownBossNotifications()
	{
		crownBossNotificationsEnabled = !crownBossNotificationsEnabled;
		if (crownBossNotificationsEnabled)
		{
			Singleton<LocalNotificationController>.instance.RegisterLocalNotifications();
		}
	}
	
	public BossInfo GetCurrentBossCustomization()
	{
		return crownBossCustomizations[currentBossCustomization];
	}

	
	/// <summary>
	/// Every time check in this class goes through SecurityModel's UTC clock, so days roll over at
	/// UTC midnight rather than local midnight.
	/// </summary>
	private DateTime GetSecureNow()
	{
		return Singleton<SecurityModel>.instance.GetCurrentTimeUTC();
	}
	
	
	
	/// <summary>
	/// With no server sync it shows an alert and refuses. When the boss was already beaten today it
	/// returns false without an alert.
	/// </summary>
	public bool VerifyCrownBossBegin()
	{
		if (!Singleton<SecurityModel>.instance.IsSyncedToServer())
		{
			Singleton<PanelModel>.instance.CreateAlertPanel(Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS_NEEDS_INTERNET"), AlertPanelSize.Normal);
			return false;
		}
		
		if (IsCrownBossAvailable())
		{
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Measures the time until 00:00:01 on the next UTC date. For example, 22:30:00 gives 1:30:01.
	/// The extra second means the timer reaches zero after the date has changed, when
	/// IsCrownBossAvailable is already true.
	/// </summary>
	public TimeSpan GetCurrentTimeSpan()
	{
		DateTime currentTime = GetSecureNow();
	    DateTime endTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 0,0,1);
		endTime = endTime.AddDays(1);
		return endTime - currentTime;
	}
}
