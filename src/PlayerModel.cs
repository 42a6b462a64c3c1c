/// <summary>
/// Player level, gold and diamonds; AddGold and AddDiamond add the given amount to their total.
/// </summary>
public class PlayerModel : Singleton<PlayerModel> {
	
	public int level = 1;
	public int gold;
	public int diamonds;
	
	public void AddGold(int amount)
	{
		gold += amount;
	}
	
	public void AddDiamond(int amount)
	{
		diamonds += amount;
	}
}
