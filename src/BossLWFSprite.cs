using System.Collections.Generic;
using UnityEngine;

public enum LWFAnimationClipType
{
	PlayOnce,
	Loop,
}

/// <summary>
/// A boss drawn by LWF (its renderer is not rebuilt): the look shown and the clip playing, with clips
/// queued to follow a PlayOnce clip once it has run for clipLength seconds.
/// </summary>
public class BossLWFSprite : MonoBehaviour {
	
	public float clipLength = 1.0f;
	
	public BossInfo bossSheet { get; private set; }
	public string currentClip { get; private set; }
	
	private LWFAnimationClipType currentClipType;
	private float clipTime;
	private Queue<(string, LWFAnimationClipType, float)> queuedClips;
	
	public void Initialize()
	{
		currentClip = null;
		queuedClips = new Queue<(string, LWFAnimationClipType, float)>();
	}
	
	public void SetBossSheet(BossInfo bossInfo)
	{
		bossSheet = bossInfo;
	}
	
	public void PlayAnimation(string clipName, LWFAnimationClipType clipType, float startTime)
	{
		queuedClips.Clear();
		currentClip = clipName;
		currentClipType = clipType;
		clipTime = startTime;
	}
	
	public void QueueAnimation(string clipName, LWFAnimationClipType clipType, float startTime)
	{
		queuedClips.Enqueue((clipName, clipType, startTime));
	}
	
	void Update()
	{
		clipTime += Time.deltaTime;
		if (currentClipType == LWFAnimationClipType.PlayOnce && clipTime >= clipLength && queuedClips.Count > 0)
		{
			(currentClip, currentClipType, clipTime) = queuedClips.Dequeue();
		}
	}
}
