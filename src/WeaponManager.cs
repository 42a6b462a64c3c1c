using UnityEngine;

public enum TouchType
{
	Began,
	Moved,
	Ended,
}

/// <summary>
/// Handles the touches of one weapon: a touch that begins creates the weapon there at the
/// manager's level.
/// </summary>
public class WeaponManager : MonoBehaviour {
	
	public GameObject weaponPrefab;
	public int weaponLevel;
	
	public virtual void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		if (touchType == TouchType.Began)
		{
			GameObject weapon = (GameObject)Instantiate(weaponPrefab, position, Quaternion.identity);
			weapon.GetComponent<WeaponScript>().InitWeapon(weaponLevel);
		}
	}
}
