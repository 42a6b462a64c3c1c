/*
 * Draws one day box in the panel's calendar: the day number, the reward icon, a check mark and
 * dimming for days already played, and a highlight toggled by the panel. A click is handed to the
 * owning panel, which moves the selection.
 */
using UnityEngine;

public class CrownBossPanelCalendarItem : MonoBehaviour {
	
	public tk2dSprite		rewardIcon;
	public GameObject 		selectedGO;
	public GameObject		checkMarkGO;
	public tk2dTextMesh	numberText;
	public tk2dUIItem		button;
	
	private CrownBossPanel ownerPanel;
	
	public int whichDay { get; private set; }
	
	/// <summary>
	/// Reads the model's current day and availability once, so the box shows the state at the
	/// moment the panel was built.
	/// </summary>
	public void Initialize(CrownBossPanel ownerPanel,int whichDay)
	{
		this.whichDay = whichDay;
		this.ownerPanel = ownerPanel;
		button.OnClick += ButtonPressed;
		numberText.text = string.Empty + whichDay;
		
		// Earlier cycle days get a half-transparent icon and keep the check mark. For example, on
		// day 4 that covers days 1 to 3.
		if (this.whichDay < Singleton<CrownBossModel>.instance.currentCrownBossDay)
		{
			rewardIcon.color = new Color(1.0f,1.0f,1.0f,0.5f);
		}
		else if (this.whichDay == Singleton<CrownBossModel>.instance.currentCrownBossDay 
				 && !Singleton<CrownBossModel>.instance.IsCrownBossAvailable())
		{
			rewardIcon.color = new Color(1.0f,1.0f,1.0f,0.5f);
		}
		else
		{
			checkMarkGO.SetActive(false);
		}
		
		// Uses the same sprite names as CrownBossPanel.ShowReward, so the box icon matches the
		// info column.
		CrownBossModel.DailyCrownBossRewardInfo rewardInfo = Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(whichDay);
		if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.JoeBadge)
		{
			rewardIcon.SetSprite("weaponPartJoeBadge");
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Diamond)
		{
			rewardIcon.SetSprite("diamondIcon");	
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.Gold)
		{
			rewardIcon.SetSprite("goldIcon");			
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.MapPart)
		{
			rewardIcon.SetSprite("MapPartRandom");			
		}
		else if (rewardInfo.crownBossRewardType == CrownBossModel.CrownBossRewardType.WeaponPart)
		{
			rewardIcon.SetSprite("gotchaBallClosed");			
		}
		
		// Every box starts unselected; the panel selects today's box after creating them all.
		SelectBox(false);	
	}
	
	public void SelectBox(bool selected)
	{
		selectedGO.SetActive(selected);
	}
	  
	private void ButtonPressed()
	{
		ownerPanel.SelectCalendarItem(this);
	}
}
