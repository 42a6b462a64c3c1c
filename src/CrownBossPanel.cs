/*
 * Shows the daily boss screen: the current cycle day, a calendar box per day with its reward,
 * details of the selected day's reward, a countdown while the boss is locked, and a notification
 * toggle. On Start it has CrownBossModel refresh the day, builds the calendar boxes under the
 * placed anchors, and highlights today. While the boss is locked it polls UpdateTimerText until
 * the date rolls over. Engaging hands the fight to CrownBossController and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;


public class CrownBossPanel : PanelScript {

	public tk2dUIItem			smallCloseButton;
	
	public tk2dTextMesh		titleText;
	
	public tk2dUIItem			enageButton;
	public tk2dBaseSprite		engageButtonSprite;			
	public tk2dTextMesh			enageButtonText;
	
	public tk2dTextMesh		infoColumnDayText;
	public tk2dTextMesh 		infoTimeTitle;
	public tk2dTextMesh 		infoColumnTimerText;
	public tk2dSprite			rewardIcon;
	public tk2dTextMesh 		rewardAmount;
	
	public Color currentDayColour;
	
	public GameObject calendarItemPrefab;
	/// <summary>
	/// Anchor sprites placed in the scene, one per cycle day in order: index i holds day i+1. There
	/// must be at least as many as the highest cycle day.
	/// </summary>
	public List<tk2dBaseSprite> calendarItemPositions;
	
	private List<CrownBossPanelCalendarItem> calendarItems;
	
	private CrownBossPanelCalendarItem currentCalendarItem;
	
	public tk2dTextMesh		notifactionDescription;
	public tk2dUIItem		notifactionButton;
	public GameObject yesSprite;
	public GameObject noSprite;
	
	/// <summary>
	/// The click handlers are attached here and detached again in Destroy.
	/// </summary>
	protected override void Awake () {
		smallCloseButton.OnClick += CloseButtonClicked;
		enageButton.OnClick += EngageButtonClicked;
		notifactionButton.OnClick += NotifactionButtonClicked;
	}
	
	protected override void Start()
	{
		base.Start();
		Initialize();
	}
	
	public override void Destroy()
	{
		base.Destroy();
		smallCloseButton.OnClick -= CloseButtonClicked;
		enageButton.OnClick -= EngageButtonClicked;
		notifactionButton.OnClick -= NotifactionButtonClicked;
	}
	
	/// <summary>
	/// CheckCrownBossDay runs first, so the title, calendar and reward column all use the day after
	/// any rollover.
	/// </summary>
	private void Initialize()
	{
		
		Singleton<CrownBossModel>.instance.CheckCrownBossDay();
		
		LocalizationModel localizationModel = Singleton<LocalizationModel>.instance;
		localizationModel.SetFont(titleText);
		titleText.text = localizationModel.GetLocalizedString("CROWN_BOSS") + " : " + localizationModel.GetLocalizedString("DAY") + " " + Singleton<CrownBossModel>.instance.currentCrownBossDay;
		
		localizationModel.SetFont(enageButtonText);
		enageButtonText.text = localizationModel.GetLocalizedString("ENGAGE");
		
		localizationModel.SetFont(notifactionDescription);
		notifactionDescription.text = localizationModel.GetLocalizedString("CROWN_BOSS_NOTIFICATION");
		
		if (Singleton<CrownBossModel>.instance.crownBossNotificationsEnabled)
		{
			yesSprite.SetActive(true);
			noSprite.SetActive(false);
		}
		else
		{
			yesSprite.SetActive(false);
			noSprite.SetActive(true);
		}
		
		//instantiate all of the calandar boxes.
		calendarItems = new List<CrownBossPanelCalendarItem>();
		// One box is made per anchor and parented to it. Vector3.back places it just in front of
		// the anchor sprite.
		for(int i=0;i<calendarItemPositions.Count;i++)
		{
			GameObject newCalendarItem = (GameObject)Instantiate(calendarItemPrefab);
			newCalendarItem.transform.parent = calendarItemPositions[i].gameObject.transform;
			newCalendarItem.transform.localPosition = Vector3.back;
			calendarItems.Add(newCalendarItem.GetComponent<CrownBossPanelCalendarItem>());
			calendarItems[i].Initialize(this,i+1);
		}
		
		// The 1-based day becomes a 0-based index: day 1 tints the first anchor and selects the
		// first box.
		calendarItemPositions[Singleton<CrownBossModel>.instance.currentCrownBossDay-1].color = currentDayColour;
		currentCalendarItem = calendarItems[Singleton<CrownBossModel>.instance.currentCrownBossDay-1];
		currentCalendarItem.SelectBox(true);
		
		UpdateInfoColumn(Singleton<CrownBossModel>.instance.currentCrownBossDay);
		
		// The engage button stays enabled only when the boss is available and no boss battle or
		// crown battle is running. Otherwise it is disabled and greyed.
		if (Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			infoColumnTimerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NOW") + "!"; 
			if (Singleton<BossBattleController>.instance.isDoingBattleSequence
				|| Singleton<CrownBossController>.instance.isCrownBattle)
			{
				enageButton.enabled = false;
				engageButtonSprite.color = Color.gray;
			}
		}
		else
		{
			enageButton.enabled = false;
			engageButtonSprite.color = Color.gray;
			// Refreshes about three times a second until the boss comes back or the panel goes away.
			InvokeRepeating ("UpdateTimerText", 0.0f, 0.33f);
		}
	}	
	
	private void UpdateTimerText()
	{
		// When the countdown runs out the day rolls over and engaging opens, as Initialize does.
		if (Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			CancelInvoke("UpdateTimerText");
			Singleton<CrownBossModel>.instance.CheckCrownBossDay();
			titleText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("CROWN_BOSS") + " : " + Singleton<LocalizationModel>.instance.GetLocalizedString("DAY") + " " + Singleton<CrownBossModel>.instance.currentCrownBossDay;
			infoColumnTimerText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("NOW") + "!";
			// The button is enabled again only when no battle is running. Otherwise it stays grey,
			// as Initialize leaves it.
			if (!Singleton<BossBattleController>.instance.isDoingBattleSequence
				&& !Singleton<CrownBossController>.instance.isCrownBattle)
			{
				enageButton.enabled = true;
				engageButtonSprite.color = Color.white;
			}
			return;
		}
		// Only hours, minutes and seconds are shown, which is enough because the span stays under
		// a day plus one second. For example, 1:30:01 prints as 01:30:01.
		System.TimeSpan timeSpan = Singleton<CrownBossModel>.instance.GetCurrentTimeSpan();
		infoColumnTimerText.text = timeSpan.Hours.ToString("00") 
			+ ":" + timeSpan.Minutes.ToString("00") 
			+ ":" + timeSpan.Seconds.ToString("00");
	}
	
	/// <summary>
	/// Called by a calendar box when it is clicked. It moves the highlight from the previous box
	/// and shows that day's reward.
	/// </summary>
	public void SelectCalendarItem(CrownBossPanelCalendarItem newItem)
	{
		if (currentCalendarItem != null)
		{
			currentCalendarItem.SelectBox(false);
		}
		currentCalendarItem = newItem;
		currentCalendarItem.SelectBox(true);
		UpdateInfoColumn(currentCalendarItem.whichDay);
	}
	
	private void UpdateInfoColumn(int whichDay)
	{
		ShowReward(Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(whichDay), rewardIcon, rewardAmount);
		infoColumnDayText.text = Singleton<LocalizationModel>.instance.GetLocalizedString("DAY") + " " + whichDay + " " +  Singleton<LocalizationModel>.instance.GetLocalizedString("REWARD") + ":";
	}
	
	/// <summary>
	/// The reward's icon and amount, as the info column and the reward panel show them.
	/// </summary>
	public static void ShowReward(CrownBossModel.DailyCrownBossRewardInfo rewardInfo, tk2dSprite rewardIcon, tk2dTextMesh rewardAmount)
	{
		if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.JoeBadge)
		{
			rewardIcon.SetSprite("weaponPartJoeBadge");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("WeaponPartJoeBadge");
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Diamond)
		{
			rewardIcon.SetSprite("diamondIcon");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("DIAMONDS");	
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Gold)
		{
			rewardIcon.SetSprite("goldIcon");
			rewardAmount.text = "x" +  rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("GOLD");			
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.MapPart)
		{
			rewardIcon.SetSprite("MapPartRandom");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("MAP_PART");			
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.WeaponPart)
		{
			rewardIcon.SetSprite("gotchaBallClosed");
			rewardAmount.text = "x" + rewardInfo.rewardAmount + " " + Singleton<LocalizationModel>.instance.GetLocalizedString("WEAPON_PARTS");			
		}
	}
	
	private void CloseButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
		Destroy();
	}
	
	/// <summary>
	/// Starts the battle before the main menu closes and the panel destroys itself.
	/// </summary>
	private void EngageButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
		Singleton<CrownBossController>.instance.EngageCrownBossBattle();
		Singleton<HUD>.instance.CloseMainMenu();
		Destroy();
	}

	/// <summary>
	/// The model flips the flag first, then the yes and no sprites are set from its new value.
	/// </summary>
	private void NotifactionButtonClicked()
	{	
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
		Singleton<CrownBossModel>.instance.ToggleCrownBossNotifications();
		if (Singleton<CrownBossModel>.instance.crownBossNotificationsEnabled)
		{
			yesSprite.SetActive(true);
			noSprite.SetActive(false);
		}
		else
		{
			yesSprite.SetActive(false);
			noSprite.SetActive(true);
		}
	}
}
