/*
 * Shows the crown boss at a map stop once the player reaches the unlock level. Every 0.1 seconds
 * it polls the crown boss model. When availability changes it spawns or removes the boss sprite,
 * and it writes the model's time span as HH:MM:SS, green while available and red otherwise. The
 * bossHere flag lets spawning and removal run only on a change of state. Clicking the button opens
 * the crown boss panel.
 */
using UnityEngine;
using System.Collections;

public class CrownBossBusStop : MonoBehaviour
{
	public tk2dUIItem 	button;
	public tk2dTextMesh timerText;
	
	private	bool bossHere = false;
	
	private BossLWFSprite crownBoss;
	
	void Awake ()
	{
		// Below the unlock level the object is hidden, and neither the click handler nor the poll
		// is set up.
		if(Singleton<PlayerModel>.instance.level < GHConst.LEVEL_UNLOCK_CROWN_BOSS) {
			gameObject.SetActive(false);
			return;
		}
		
		button.OnClick += HandleButton;
		InvokeRepeating("UpdateBusStop", 0f, 0.1f);
	}
	
	void OnDestroy ()
	{
		button.OnClick -= HandleButton;
	}
	
	void HandleButton ()
	{
		Singleton<PanelModel>.instance.CreateCrownBossPanel();
	}
	
	void UpdateBusStop ()
	{
		if(Singleton<CrownBossModel>.instance.IsCrownBossAvailable()) {
			if(!bossHere) {
				MakeBossAppear();
			}
			bossHere = true;
			timerText.color = Color.green;
			System.TimeSpan ts = Singleton<CrownBossModel>.instance.GetCurrentTimeSpan();
			// Hours excludes whole days, so a span of 1 day 2 hours 5 minutes 9 seconds shows
			// 02:05:09.
			timerText.text = ts.Hours.ToString("00")+":"+ts.Minutes.ToString("00")+":"+ts.Seconds.ToString("00");
		} else {
			if(bossHere) {
				MakeBossDissappear();
			}
			bossHere = false;
			timerText.color = Color.red;
			System.TimeSpan ts = Singleton<CrownBossModel>.instance.GetCurrentTimeSpan();
			timerText.text = ts.Hours.ToString("00")+":"+ts.Minutes.ToString("00")+":"+ts.Seconds.ToString("00");
		}
	}
	
	void MakeBossAppear ()
	{
		GameObject prefab = Resources.Load("Prefabs/Maps/MapCrownBossLWF") as GameObject;
		GameObject crownBossInstance = Instantiate(prefab, transform.position + new Vector3(-0.4f,-0.8f,-1), Quaternion.identity) as GameObject;
		
		GameObject appearEffect = Resources.Load("Prefabs/Maps/MapCrownBossAppearPS") as GameObject;
		Instantiate(appearEffect, transform.position + new Vector3(-0.4f,-1.5f,-1), Quaternion.identity);
		
		crownBossInstance.transform.parent = transform;
		crownBoss = crownBossInstance.GetComponent<BossLWFSprite>();
		crownBoss.Initialize();
		// A frame after Initialize, FixLWF applies the model's current boss sheet and starts the
		// animations.
		StartCoroutine(FixLWF());
	}
	
	IEnumerator FixLWF ()
	{
		yield return null;
		
		crownBoss.SetBossSheet(Singleton<CrownBossModel>.instance.GetCurrentBossCustomization());
		crownBoss.PlayAnimation("TownWaveStart", LWFAnimationClipType.PlayOnce, 0);
		// The wave start plays once, then the queued loop repeats until the boss object is
		// destroyed.
		crownBoss.QueueAnimation("TownWaveLoop", LWFAnimationClipType.Loop, 0);
	}
	
	void MakeBossDissappear ()
	{
		// Without a live boss instance, neither the effect nor Destroy runs.
		if(crownBoss!=null) {
			GameObject disappearEffect = Resources.Load("Prefabs/Maps/MapCrownBossDisappearPS") as GameObject;
			Instantiate(disappearEffect, transform.position + new Vector3(-0.4f,-1.5f,-1), Quaternion.identity);
			
			Destroy(crownBoss.gameObject);
		}
	}
}
