public class CrownBossController : Singleton<CrownBossController> {
	
	public bool isCrownBattle { get; private set; }
	
	/// <summary>
	/// Starts the battle against today's crown boss look, only when the model allows it.
	/// </summary>
	public void EngageCrownBossBattle()
	{
		CrownBossModel crownBossModel = Singleton<CrownBossModel>.instance;
		if (!crownBossModel.VerifyCrownBossBegin())
		{
			return;
		}
		isCrownBattle = true;
		Singleton<BossBattleController>.instance.StartBattleSequence(crownBossModel.GetCurrentBossCustomization());
	}
	
	public void CleanUpCrownBossBattle()
	{
		isCrownBattle = false;
		Singleton<BossBattleController>.instance.EndBattleSequence();
	}
}
