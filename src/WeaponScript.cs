using UnityEngine;

/// <summary>
/// Base of a thrown or placed weapon: its level, its explosion and its impact sounds.
/// </summary>
public class WeaponScript : MonoBehaviour {
	
	public int weaponLevel;
	
	public GameObject[] explosionPSOnBossPrefab;
	public float explosionForce;
	public float explosionTorque;
	public float explosionRadius;
	public float explosionUpwardMult;
	public bool explosionDamagesBoss;
	
	// Squared impact speeds from which the impact sounds play.
	public float collisionBossVelocitySqr;
	public float collisionWallVelocitySqr;
	public float collisionOtherVelocitySqr;
	public AudioClip[] collideBossSounds;
	public AudioClip[] collideWallSounds;
	
	protected virtual void Awake()
	{
	}
	
	protected virtual void Update()
	{
	}
	
	public virtual void InitWeapon(int weaponLevel)
	{
		this.weaponLevel = weaponLevel;
	}
	
	public virtual GameObject DoExplosion()
	{
		return DoExplosion(explosionPSOnBossPrefab[weaponLevel], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, ForceMode.Force);
	}
	
	/// <summary>
	/// Creates the explosion, pushes and spins each rigidbody within the radius (body parts only when
	/// it damages the boss) and removes the weapon.
	/// </summary>
	public virtual GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
		GameObject explosion = (GameObject)Instantiate(iExplosionPrefab, iPosition, Quaternion.identity);
		foreach (Collider hitCollider in Physics.OverlapSphere(iPosition, iRadius))
		{
			Rigidbody hitRigidbody = hitCollider.GetComponent<Rigidbody>();
			if (hitRigidbody != null && (damagesBoss || hitCollider.gameObject.tag != GHConst.TAG_BODY_PART))
			{
				hitRigidbody.AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult, iForceMode);
				hitRigidbody.AddTorque(0, 0, Random.Range(-iTorque, iTorque), iForceMode);
			}
		}
		Destroy(gameObject);
		return explosion;
	}
	
	protected virtual void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == GHConst.TAG_BODY_PART && collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr)
		{
			AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1);
		}
		else if (collision.gameObject.tag == GHConst.TAG_WALL && collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr)
		{
			AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1);
		}
	}
}
