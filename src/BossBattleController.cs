/// <summary>
/// The battle sequence against one boss, as the crown boss starts and ends it.
/// </summary>
public class BossBattleController : Singleton<BossBattleController> {
	
	public bool isDoingBattleSequence { get; private set; }
	public BossInfo currentBoss { get; private set; }
	
	public void StartBattleSequence(BossInfo bossInfo)
	{
		currentBoss = bossInfo;
		isDoingBattleSequence = true;
	}
	
	public void EndBattleSequence()
	{
		isDoingBattleSequence = false;
	}
}
