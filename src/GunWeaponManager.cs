using UnityEngine;

/// <summary>
/// A gun fixed in place that turns its local y axis toward each touch.
/// </summary>
public class GunWeaponManager : WeaponManager {
	
	// Where the gun rests, taken on Awake.
	protected Vector3 recoilOrigin;
	
	void Awake()
	{
		recoilOrigin = transform.position;
	}
	
	public override void TouchAction(TouchableObject touchedObject, int touchIndex, TouchType touchType, Vector3 position)
	{
		Vector3 direction = position - recoilOrigin;
		transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90);
	}
}
