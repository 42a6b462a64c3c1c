/*
 * Keeps, in one shared instance, how many of each weapon part the player holds, and draws a map
 * part or a common part uniformly from fixed three-item lists.
 */
using System.Collections.Generic;
using UnityEngine;

public enum WeaponPartID
{
	JoeBadge,
	MapPartForest,
	MapPartDesert,
	MapPartCity,
	CommonPartSpring,
	CommonPartGear,
	CommonPartBolt,
}

/// <summary>
/// How many of each weapon part the player holds.
/// </summary>
public class WeaponModel : Singleton<WeaponModel> {
	
	private static readonly WeaponPartID[] mapParts = { WeaponPartID.MapPartForest, WeaponPartID.MapPartDesert, WeaponPartID.MapPartCity };
	private static readonly WeaponPartID[] commonParts = { WeaponPartID.CommonPartSpring, WeaponPartID.CommonPartGear, WeaponPartID.CommonPartBolt };
	
	public Dictionary<WeaponPartID, int> weaponPartCounts = new Dictionary<WeaponPartID, int>();
	
	public void UpdateWeaponPartCountByOffset(WeaponPartID weaponPartID, int offset)
	{
		int count;
		// A part never counted reads as 0 here, so the first offset creates its entry; nothing
		// clamps the sum, so -2 on an absent part stores -2.
		weaponPartCounts.TryGetValue(weaponPartID, out count);
		weaponPartCounts[weaponPartID] = count + offset;
	}
	
	public WeaponPartID GetCrownRewardRandomMapPart()
	{
		return mapParts[Random.Range(0, mapParts.Length)];
	}
	
	public WeaponPartID GetRandomCommonPart()
	{
		return commonParts[Random.Range(0, commonParts.Length)];
	}
}
