/// <summary>
/// The reward of the crown boss day just won; closing it ends the crown battle.
/// </summary>
public class CrownBossRewardPanel : PanelScript {
	
	public tk2dSprite rewardIcon;
	public tk2dTextMesh rewardAmount;
	public tk2dUIItem closeButton;
	
	protected override void Awake()
	{
		closeButton.OnClick += CloseButtonClicked;
	}
	
	public void Initialize(int day)
	{
		CrownBossPanel.ShowReward(Singleton<CrownBossModel>.instance.GetDailyCrownBossReward(day), rewardIcon, rewardAmount);
	}
	
	private void CloseButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
		Singleton<CrownBossController>.instance.CleanUpCrownBossBattle();
		Destroy();
	}
}
