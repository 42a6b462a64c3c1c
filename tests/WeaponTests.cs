/*
 * Exercises weapon behaviours built by Scene helpers: the ghost buster gun's beam, giant buddha
 * placement, the glowing disc's facing, bounce and explosion, the grenade's spin, fuse, blast and
 * impact sounds, and the sprite randomizer. Each test works around its own x coordinate (1000,
 * 2000 and so on), away from objects other tests left in the scene. Collisions are delivered with
 * SendMessage using Collision values built by Hit, and Count tallies scene objects by name to
 * detect spawned explosions and sounds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponTests
{
	static Vector3 At(float x, float y) { return new Vector3(x, y, 0); }

	/// <summary>
	/// Builds a Collision with the given other object and relative velocity and a single contact
	/// carrying the normal.
	/// </summary>
	static Collision Hit(GameObject other, Vector3 relativeVelocity, Vector3 normal)
	{
		return new Collision { gameObject = other, relativeVelocity = relativeVelocity, contacts = new ContactPoint[] { new ContactPoint { normal = normal } } };
	}

	/// <summary>
	/// Counts scene transforms whose object has exactly this name, used to see whether a sound or
	/// explosion was spawned.
	/// </summary>
	static int Count(string name)
	{
		return Array.FindAll(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == name).Length;
	}

	[Fact]
	public void GhostBusterGun_DrawsItsBeamToTheWallWhileTouched()
	{
		// The gun runs one beam cycle; a plain wall and a body-part wall stand above it for the
		// beam to meet.
		GhostBusterGunWeaponManager gun = Scene.BuildGhostBusterGun(At(1000, 0));
		gun.mainCycles = 1;
		Scene.BuildWall(At(1000, 5), "Untagged", "Default");
		Scene.BuildWall(At(1000, 10), GHConst.TAG_BODY_PART, "BodyPart");
		Host.RunFrame(0.1f);
		// A touch that began turns on both particle systems and a looping sound, with the gun left
		// pointing straight up.
		gun.TouchAction(null, 0, TouchType.Began, new Vector3(1000, 15, 5));
		Assert.True(gun.basePS.gameObject.activeSelf && gun.hitPS.gameObject.activeSelf);
		AudioSource sound = gun.GetComponent<AudioSource>();
		Assert.True(sound.loop && sound.isPlaying);
		Assert.Equal(gun.loopSound, sound.clip);
		Assert.Equal(Vector3.up, gun.transform.rotation * Vector3.up);

		gun.TouchAction(null, 0, TouchType.Moved, new Vector3(1000, 15, 5));
		Assert.Equal(0.95f, gun.mainlr.GetPosition(4).y, 3);
		Assert.Equal(0.004f, gun.mainlr.GetPosition(1).x, 4);
		Assert.Equal(Vector3.zero, gun.secondlr.GetPosition(0));
		Assert.Equal(0.1f, Math.Abs(gun.thirdlr.GetPosition(4).x), 4);
		Assert.InRange(gun.secondlr.GetPosition(4).y, 0.93f, 0.97f);
		Assert.Equal(gun.mainlr.GetPosition(4), gun.hitPS.transform.localPosition);

		// Moving the touch sideways to x 1100 leaves the beam's end height at 0.95.
		gun.TouchAction(null, 0, TouchType.Moved, new Vector3(1100, 15, 0));
		Assert.Equal(0.95f, gun.mainlr.GetPosition(4).y, 3);
		gun.TouchAction(null, 0, TouchType.Ended, new Vector3(1000, 15, 5));
		Assert.False(gun.basePS.gameObject.activeSelf || gun.hitPS.gameObject.activeSelf);
		Assert.False(sound.loop);

		// With a wall tagged as wall just under the gun, the beam's end sits at 0 and its points
		// stay finite.
		Scene.BuildWall(At(1000, -0.2f), GHConst.TAG_WALL, "Wall");
		gun.TouchAction(null, 0, TouchType.Began, At(1000, -5));
		gun.TouchAction(null, 0, TouchType.Moved, At(1000, -5));
		Assert.Equal(0f, gun.mainlr.GetPosition(4).y);
		Assert.True(float.IsFinite(gun.mainlr.GetPosition(1).x));
	}

	[Fact]
	public void GiantBuddha_ATouchBeganCreatesTheWeaponThereAtTheManagersLevel()
	{
		GiantBuddhaWeaponManager manager = Scene.BuildGiantBuddha(2);
		// Only the touch that began creates a weapon, so the later Moved touch adds none; it sits
		// at the touch point with the manager's level 2.
		manager.TouchAction(null, 0, TouchType.Began, At(2000, 5));
		manager.TouchAction(null, 0, TouchType.Moved, At(2000, 6));
		WeaponScript[] weapons = Array.FindAll(Object.FindObjectsOfType<WeaponScript>(), w => w.gameObject.name == "GiantBuddha(Clone)");
		Assert.Single(weapons);
		Assert.Equal(At(2000, 5), weapons[0].transform.position);
		Assert.Equal(2, weapons[0].weaponLevel);
	}

	[Fact]
	public void GlowingDisc_FacesItsTravel_BouncesAtItsLevelSpeed_AndExplodesOnTheBossPrefab()
	{
		GlowingDiscWeaponScript disc = Scene.BuildGlowingDisc(At(3000, 0), 2);
		Rigidbody body = disc.GetComponent<Rigidbody>();
		// After a frame moving along +x, the disc's up axis points along +x.
		body.velocity = At(3, 0);
		Host.RunFrame(0.1f);
		Assert.True(((disc.transform.rotation * Vector3.up) - At(1, 0)).magnitude < 0.001f);

		// Bouncing off a wall whose normal is -x gives a speed of 8 at level 2 and a direction
		// within 20 degrees of straight back.
		disc.gameObject.SendMessage("OnCollisionEnter", Hit(Scene.BuildWall(At(3010, 0), GHConst.TAG_WALL, "Wall"), At(-3, 0), At(-1, 0)));
		Vector3 bounce = body.velocity;
		Assert.Equal(8f, bounce.magnitude, 3);
		Assert.True(-bounce.x / 8f >= Math.Cos(20 * Mathf.Deg2Rad) - 0.0001);
		// OnCollisionExit restores the velocity stored at the bounce, even after it was zeroed.
		body.velocity = Vector3.zero;
		disc.gameObject.SendMessage("OnCollisionExit", null);
		Assert.Equal(bounce, body.velocity);

		GameObject explosion = disc.DoExplosion(Scene.Explosions("Other")[0], 1, 1, 1, 1, At(3000, 0), true, ForceMode.Impulse);
		// The explosion object is named with the disc's level, 2, and the disc is removed.
		Assert.Equal("GlowingDiscExplosion2(Clone)", explosion.name);
		Assert.DoesNotContain(disc, Object.FindObjectsOfType<GlowingDiscWeaponScript>());
	}

	[Fact]
	public void Grenade_SpinsAboutZ_AndExplodesAfterItsTimePushingWhatIsInItsRadius()
	{
		GrenadeWeaponScript grenade = Scene.BuildGrenade(At(4000, 0), 1);
		Vector3 spin = grenade.GetComponent<Rigidbody>().angularVelocity;
		Assert.True(spin.x == 0 && spin.y == 0 && spin.z != 0);
		Rigidbody near = Scene.BuildWall(At(4001, 0), "Untagged", "Default").AddComponent<Rigidbody>();
		Rigidbody bodyPart = Scene.BuildWall(At(4000, 1), GHConst.TAG_BODY_PART, "BodyPart").AddComponent<Rigidbody>();
		Rigidbody far = Scene.BuildWall(At(4000, 30), "Untagged", "Default").AddComponent<Rigidbody>();
		// The grenade still exists after 1.9 s and explodes by 2 s, adding one level 1 explosion.
		Host.RunFrame(1.9f);
		Assert.Contains(grenade, Object.FindObjectsOfType<GrenadeWeaponScript>());
		int explosions = Count("GrenadeExplosion1(Clone)");
		Host.RunFrame(0.1f);
		Assert.DoesNotContain(grenade, Object.FindObjectsOfType<GrenadeWeaponScript>());
		Assert.Equal(explosions + 1, Count("GrenadeExplosion1(Clone)"));
		// The nearby body is pushed away along +x, while the body-part one and the one 30 units
		// away are left still.
		Assert.True(near.velocity.x > 0);
		Assert.Equal(Vector3.zero, bodyPart.velocity);
		Assert.Equal(Vector3.zero, far.velocity);
	}

	/// <summary>
	/// Impact sound thresholds are 2 for body parts, 3 for walls and 4 for other objects; just
	/// under them nothing plays.
	/// </summary>
	[Theory]
	[InlineData(GHConst.TAG_BODY_PART, 2f, "grenadeHitBoss")]
	[InlineData(GHConst.TAG_BODY_PART, 1.9f, null)]
	[InlineData(GHConst.TAG_WALL, 3f, "grenadeHitWall")]
	[InlineData(GHConst.TAG_WALL, 2.9f, null)]
	[InlineData("Untagged", 4f, "grenadeHitWall")]
	[InlineData("Untagged", 3.9f, null)]
	public void Grenade_ImpactSoundsPlayOnlyFromTheirThresholds(string tag, float speed, string expectedClip)
	{
		GrenadeWeaponScript grenade = Scene.BuildGrenade(At(5000, 0), 0);
		int sounds = Count("WeaponSound");
		grenade.gameObject.SendMessage("OnCollisionEnter", Hit(Scene.BuildWall(At(5000, -1), tag, "Default"), At(0, -speed), Vector3.up));
		AudioSource[] played = Object.FindObjectsOfType<AudioSource>();
		Assert.Equal(expectedClip == null ? sounds : sounds + 1, Count("WeaponSound"));
		Assert.True(expectedClip == null || played[played.Length - 1].clip.name == expectedClip);
		// Explodes the grenade before the test ends.
		grenade.DoExplosion();
	}

	[Fact]
	public void SpriteRandomizer_PicksANamedSpriteOnStartAndEachEnable_AndWithNoneLogsAndKeepsItsSprite()
	{
		string[] names = { "weaponRed", "weaponBlue" };
		tk2dSprite sprite = Scene.BuildRandomizedSprite(names);
		Assert.Contains(sprite.spriteName, names);
		sprite.gameObject.SetActive(false);
		// The sprite is reset while inactive, so re-enabling it must pick a listed name again.
		sprite.SetSprite("default");
		sprite.gameObject.SetActive(true);
		Assert.Contains(sprite.spriteName, names);

		StringWriter errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		// With no names the randomizer logs an error and keeps the sprite it was built with, named
		// default.
		tk2dSprite unnamed = Scene.BuildRandomizedSprite();
		Console.SetError(console);
		Assert.Equal("default", unnamed.spriteName);
		Assert.Contains("imageSpriteNames for WeaponSprite not set!", errors.ToString());
	}
}
