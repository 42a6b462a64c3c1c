/*
 * Builds the objects the scripts read, fills their inspector fields and registers prefabs with
 * Resources under the paths the game loads them by. Builders start from an inactive object, add
 * children and components through ChildObject and Child, and activate the object last when it
 * belongs in the scene. BuildCrownBossPrefabs registers the panel, alert and boss sprite prefabs.
 * Each weapon builder registers its own explosion prefabs through Explosions.
 */
using UnityEngine;

/// <summary>
/// The host's part that Unity's editor plays: builds the scene objects and prefabs that the scripts
/// expect, with their inspector fields, and registers prefabs where the code loads them.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Built inactive, so its scripts wake only once their fields are set.
	/// </summary>
	public static GameObject Inactive(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The child's own active flag stays true, so it becomes active along with its parent.
	/// </summary>
	public static GameObject ChildObject(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Returns the component; its object is reached through gameObject.
	/// </summary>
	public static T Child<T>(GameObject parent, string name) where T : Component, new()
	{
		return ChildObject(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// The name is the text after the last '/': "Prefabs/Maps/MapCrownBossAppearPS" gives
	/// "MapCrownBossAppearPS"; a path without '/' gives -1 + 1 = 0 and keeps the whole path.
	/// </summary>
	public static GameObject Effect(string path)
	{
		GameObject effect = Inactive(path.Substring(path.LastIndexOf('/') + 1));
		effect.AddComponent<ParticleSystem>();
		return Prefab(path, effect);
	}

	/// <summary>
	/// A Resources load by the same path returns root; PanelModel loads "Prefabs/Panels/" plus a
	/// name, which matches the panel paths registered here.
	/// </summary>
	public static GameObject Prefab(string path, GameObject root)
	{
		Resources.Register(path, root);
		return root;
	}

	public static void BuildCrownBossPrefabs()
	{
		GameObject lwf = Inactive("MapCrownBossLWF");
		lwf.AddComponent<BossLWFSprite>();
		Prefab("Prefabs/Maps/MapCrownBossLWF", lwf);
		Effect("Prefabs/Maps/MapCrownBossAppearPS");
		Effect("Prefabs/Maps/MapCrownBossDisappearPS");

		GameObject alert = Inactive("AlertPanelNormal");
		AlertPanel alertPanel = alert.AddComponent<AlertPanel>();
		alertPanel.messageText = Child<tk2dTextMesh>(alert, "Message");
		alertPanel.closeButton = Child<tk2dUIItem>(alert, "Close");
		// PanelModel loads "AlertPanel" + AlertPanelSize.Normal, which forms this AlertPanelNormal
		// name.
		Prefab("Prefabs/Panels/AlertPanelNormal", alert);

		GameObject reward = Inactive("CrownBossRewardPanel");
		CrownBossRewardPanel rewardPanel = reward.AddComponent<CrownBossRewardPanel>();
		rewardPanel.rewardIcon = Child<tk2dSprite>(reward, "RewardIcon");
		rewardPanel.rewardAmount = Child<tk2dTextMesh>(reward, "RewardAmount");
		rewardPanel.closeButton = Child<tk2dUIItem>(reward, "Close");
		Prefab("Prefabs/Panels/CrownBossRewardPanel", reward);

		GameObject item = Inactive("CrownBossCalendarItem");
		CrownBossPanelCalendarItem calendarItem = item.AddComponent<CrownBossPanelCalendarItem>();
		calendarItem.rewardIcon = Child<tk2dSprite>(item, "RewardIcon");
		// Bare objects; Program prints their activeSelf as the selected and check states.
		calendarItem.selectedGO = ChildObject(item, "Selected");
		calendarItem.checkMarkGO = ChildObject(item, "CheckMark");
		calendarItem.numberText = Child<tk2dTextMesh>(item, "Number");
		calendarItem.button = Child<tk2dUIItem>(item, "Button");
		Prefab("Prefabs/Panels/CrownBossCalendarItem", item);

		GameObject panelObject = Inactive("CrownBossPanel");
		CrownBossPanel panel = panelObject.AddComponent<CrownBossPanel>();
		panel.smallCloseButton = Child<tk2dUIItem>(panelObject, "Close");
		panel.titleText = Child<tk2dTextMesh>(panelObject, "Title");
		panel.enageButton = Child<tk2dUIItem>(panelObject, "Engage");
		// The engage sprite sits on the Engage button's own object, not on a child.
		panel.engageButtonSprite = panel.enageButton.gameObject.AddComponent<tk2dSprite>();
		panel.enageButtonText = Child<tk2dTextMesh>(panelObject, "EngageText");
		panel.infoColumnDayText = Child<tk2dTextMesh>(panelObject, "InfoDay");
		panel.infoTimeTitle = Child<tk2dTextMesh>(panelObject, "InfoTimeTitle");
		panel.infoColumnTimerText = Child<tk2dTextMesh>(panelObject, "InfoTimer");
		panel.rewardIcon = Child<tk2dSprite>(panelObject, "RewardIcon");
		panel.rewardAmount = Child<tk2dTextMesh>(panelObject, "RewardAmount");
		panel.currentDayColour = new Color(1f, 0.8f, 0f);
		// The calendar item registered above also serves as the panel's prefab.
		panel.calendarItemPrefab = item;
		panel.calendarItemPositions = new System.Collections.Generic.List<tk2dBaseSprite>();
		// Thirty slots in rows of six: slot i goes to column i % 6 and row -(i / 6), so i = 7
		// lands at (1, -1, 0) and i = 29 lands at (5, -4, 0).
		for (int i = 0; i < 30; i++)
		{
			tk2dSprite slot = Child<tk2dSprite>(panelObject, "Slot" + (i + 1));
			slot.transform.localPosition = new Vector3(i % 6, -(i / 6), 0);
			panel.calendarItemPositions.Add(slot);
		}
		panel.notifactionDescription = Child<tk2dTextMesh>(panelObject, "NotificationText");
		panel.notifactionButton = Child<tk2dUIItem>(panelObject, "NotificationButton");
		panel.yesSprite = ChildObject(panelObject, "Yes");
		panel.noSprite = ChildObject(panelObject, "No");
		Prefab("Prefabs/Panels/CrownBossPanel", panelObject);
	}

	public static CrownBossBusStop BuildBusStop()
	{
		// Button and timer are set while the object is inactive, and SetActive(true) comes last,
		// so its scripts find both when they wake.
		GameObject stop = Inactive("CrownBossBusStop");
		CrownBossBusStop busStop = stop.AddComponent<CrownBossBusStop>();
		busStop.button = Child<tk2dUIItem>(stop, "Button");
		busStop.timerText = Child<tk2dTextMesh>(stop, "Timer");
		stop.SetActive(true);
		return busStop;
	}

	public static GameObject BuildWall(Vector3 position, string tag, string layer)
	{
		// The object is named after its tag, and its layer comes from LayerMask.NameToLayer;
		// Program passes "Wall" and "Default".
		GameObject wall = new GameObject(tag);
		wall.tag = tag;
		wall.layer = LayerMask.NameToLayer(layer);
		wall.transform.position = position;
		// A box 20 long along x by 1 by 1.
		wall.AddComponent<Collider>().size = new Vector3(20, 1, 1);
		return wall;
	}

	public static GhostBusterGunWeaponManager BuildGhostBusterGun(Vector3 position)
	{
		GameObject gunObject = Inactive("GhostBusterGun");
		gunObject.transform.position = position;
		GhostBusterGunWeaponManager gun = gunObject.AddComponent<GhostBusterGunWeaponManager>();
		gun.mainlr = Child<LineRenderer>(gunObject, "MainLine");
		gun.secondlr = Child<LineRenderer>(gunObject, "SecondLine");
		gun.thirdlr = Child<LineRenderer>(gunObject, "ThirdLine");
		// Every line gets 5 nodes, while each amplitude array holds 4 values.
		gun.mainNodeCount = gun.secondNodeCount = gun.thirdNodeCount = 5;
		gun.mainAmp = new float[] { 0.2f, 0.4f, 0.4f, 0.2f };
		gun.secondAmp = new float[] { 0.3f, 0.5f, 0.5f, 0.3f };
		gun.thirdAmp = new float[] { 0.3f, 0.6f, 0.6f, 0.3f };
		gun.basePS = Child<ParticleSystem>(gunObject, "BasePS");
		gun.hitPS = Child<ParticleSystem>(gunObject, "HitPS");
		// Both particle objects start inactive; Program prints their activeSelf after each touch
		// phase.
		gun.basePS.gameObject.SetActive(false);
		gun.hitPS.gameObject.SetActive(false);
		gun.loopSound = new AudioClip { name = "beamLoop" };
		gunObject.SetActive(true);
		return gun;
	}

	/// <summary>
	/// Explosion prefabs, one per weapon level.
	/// </summary>
	public static GameObject[] Explosions(string name)
	{
		// Three entries, indexes 0 to 2, each registered as "Prefabs/Weapons/" plus name plus
		// index, such as GrenadeExplosion2.
		GameObject[] explosions = new GameObject[3];
		for (int level = 0; level < 3; level++)
		{
			explosions[level] = Effect("Prefabs/Weapons/" + name + level);
		}
		return explosions;
	}

	public static GiantBuddhaWeaponManager BuildGiantBuddha(int weaponLevel)
	{
		GameObject buddha = Inactive("GiantBuddha");
		WeaponScript weapon = buddha.AddComponent<WeaponScript>();
		weapon.explosionPSOnBossPrefab = Explosions("GiantBuddhaExplosion");
		GameObject managerObject = Inactive("GiantBuddhaWeaponManager");
		GiantBuddhaWeaponManager manager = managerObject.AddComponent<GiantBuddhaWeaponManager>();
		// The weapon object is registered and handed to the manager but stays inactive; only the
		// manager object is activated.
		manager.weaponPrefab = Prefab("Prefabs/Weapons/GiantBuddha", buddha);
		manager.weaponLevel = weaponLevel;
		managerObject.SetActive(true);
		return manager;
	}

	public static GlowingDiscWeaponScript BuildGlowingDisc(Vector3 position, int weaponLevel)
	{
		GameObject discObject = Inactive("GlowingDisc");
		discObject.transform.position = position;
		discObject.AddComponent<Rigidbody>();
		GlowingDiscWeaponScript disc = discObject.AddComponent<GlowingDiscWeaponScript>();
		disc.discSpeed = new float[] { 4, 6, 8 };
		disc.sprite = discObject.AddComponent<tk2dSprite>();
		disc.trail = Child<TrailRenderer>(discObject, "Trail");
		disc.explosionPSOnBossPrefab = Explosions("GlowingDiscExplosion");
		disc.collideWallSounds = new AudioClip[] { new AudioClip { name = "discHitWall" } };
		disc.collideBossSounds = new AudioClip[] { new AudioClip { name = "discHitBoss" } };
		// InitWeapon runs after activation, so the disc has already woken with the fields set
		// above.
		discObject.SetActive(true);
		disc.InitWeapon(weaponLevel);
		return disc;
	}

	public static GrenadeWeaponScript BuildGrenade(Vector3 position, int weaponLevel)
	{
		GameObject grenadeObject = Inactive("Grenade");
		grenadeObject.transform.position = position;
		grenadeObject.AddComponent<Rigidbody>();
		GrenadeWeaponScript grenade = grenadeObject.AddComponent<GrenadeWeaponScript>();
		grenade.explosionTime = 2;
		grenade.randomTorqueOnCreationMax = 5;
		grenade.grenadeExplosionPrefabs = Explosions("GrenadeExplosion");
		grenade.explosionForce = 500;
		grenade.explosionTorque = 50;
		grenade.explosionRadius = 3;
		grenade.explosionUpwardMult = 1;
		// The squared-speed thresholds rise from boss 4 through wall 9 to other 16.
		grenade.collisionBossVelocitySqr = 4;
		grenade.collisionWallVelocitySqr = 9;
		grenade.collisionOtherVelocitySqr = 16;
		grenade.collideBossSounds = new AudioClip[] { new AudioClip { name = "grenadeHitBoss" } };
		grenade.collideWallSounds = new AudioClip[] { new AudioClip { name = "grenadeHitWall" } };
		grenadeObject.SetActive(true);
		grenade.InitWeapon(weaponLevel);
		return grenade;
	}

	public static tk2dSprite BuildRandomizedSprite(params string[] imageSpriteNames)
	{
		GameObject spriteObject = Inactive("WeaponSprite");
		tk2dSprite sprite = spriteObject.AddComponent<tk2dSprite>();
		// The name "default" is set before the randomizer is added, giving a known name to compare
		// against once it wakes.
		sprite.SetSprite("default");
		spriteObject.AddComponent<SpriteRandomizerScript>().imageSpriteNames = imageSpriteNames;
		spriteObject.SetActive(true);
		return sprite;
	}
}
