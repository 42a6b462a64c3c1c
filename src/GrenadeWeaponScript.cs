/*
 * Implements a timed grenade. InitWeapon schedules the explosion after explosionTime seconds and
 * may give the body a random spin, and DoExplosion spawns the explosion prefab for the weapon's
 * level. Collisions here only play impact sounds, chosen by the tag of what was hit.
 */
using UnityEngine;

public class GrenadeWeaponScript : WeaponScript
{
    public float explosionTime = 3;
    public float randomTorqueOnCreationMax = 0;
    public GameObject[] grenadeExplosionPrefabs;

    public override void InitWeapon(int weaponLevel)
    {
        base.InitWeapon(weaponLevel);
        // Invoke finds the method by name, so renaming DoExplosion breaks the timer without a
        // compile error.
        Invoke("DoExplosion", explosionTime);
        if (randomTorqueOnCreationMax != 0)
        {
            // Add some random torque
            Rigidbody rigidBody = GetComponent<Rigidbody>();
            if (rigidBody != null)
            {
                rigidBody.AddTorque(0,0,Random.Range(-randomTorqueOnCreationMax, randomTorqueOnCreationMax));
            }
        }
    }

    public override GameObject DoExplosion()
    {
        // Cancelling the pending timer means an explosion triggered before it runs out does not
        // repeat when the timer would have fired.
        CancelInvoke("DoExplosion");
        GameObject explosion = grenadeExplosionPrefabs[weaponLevel]; // this way we can instantiate our chosen prefab
        return DoExplosion(explosion, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position, explosionDamagesBoss, ForceMode.Force);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Speeds are compared squared against squared thresholds; hits on anything that is neither
        // a body part nor a wall reuse the wall sounds with their own threshold.
        if (collision.gameObject.tag == GHConst.TAG_BODY_PART)
        {
            if (collision.relativeVelocity.sqrMagnitude >= collisionBossVelocitySqr)
            {
                AudioController.instance.PlayWeaponSound(collideBossSounds, transform.position, 1);
            }
        }
        else if (collision.gameObject.tag == GHConst.TAG_WALL)
        {
            if (collision.relativeVelocity.sqrMagnitude >= collisionWallVelocitySqr)
            {
                AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1);
            }
        }
        else if (collision.relativeVelocity.sqrMagnitude >= collisionOtherVelocitySqr)
        {
            AudioController.instance.PlayWeaponSound(collideWallSounds, transform.position, 1);
        }
    }

}
