/*
 * Drives a bouncing disc projectile. On each collision its velocity is replaced by a reflected,
 * randomly tilted vector at the level's fixed speed, and that vector is set again when contact
 * ends. Meanwhile Update turns the disc to face its direction of travel.
 */
using UnityEngine;

public class GlowingDiscWeaponScript : WeaponScript
{
    public float reflectAngleVariance = 20;
    public float[] discSpeed;
    public tk2dSprite sprite;
    public TrailRenderer trail;
    Rigidbody thisRigidbody;
    Vector3 velocity;

    protected override void Awake()
    {
        base.Awake();
        thisRigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
        // Zeroing the x and y parts keeps only rotation about z, so the disc turns in the screen
        // plane.
        Quaternion q = Quaternion.LookRotation(thisRigidbody.velocity, Vector3.back);
        q.x = 0;
        q.y = 0;
        transform.rotation = q;
    }
 
	public override GameObject DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition, bool damagesBoss, ForceMode iForceMode)
	{
        // The passed prefab and force mode are ignored: the boss explosion prefab for the current
        // level and ForceMode.Force are used.
        iExplosionPrefab = explosionPSOnBossPrefab[weaponLevel];
		return base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition, damagesBoss, ForceMode.Force);
	}

    protected override void OnCollisionEnter(Collision collision)
    {
        velocity = Vector3.Reflect(collision.relativeVelocity * -1, collision.contacts[0].normal).normalized * discSpeed[weaponLevel];
        // Tilts the reflected direction by a random angle of up to reflectAngleVariance degrees
        // either way about z.
        velocity = Quaternion.Euler(0, 0, Random.Range(-reflectAngleVariance, reflectAngleVariance)) * velocity;
        base.OnCollisionEnter(collision);
        // Set after the base call so it replaces any velocity the base handler assigned.
        thisRigidbody.velocity = velocity;
    }

    void OnCollisionExit()
    {
        thisRigidbody.velocity = velocity;
    }
}
