/*
 * Plays engine sound by chaining clips on this object's AudioSource through three coroutines. Each
 * coroutine stamps Time.time into lastChangeTime. After each wait, a chain goes on only if the
 * stamp is unchanged, so a newer gear change ends an older chain. Two changes started in the same
 * frame get equal stamps and do not cancel each other.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EngineSound : MonoBehaviour
{
	public AudioClip idle;
	public AudioClip gear1;
	public AudioClip gear2;
	public AudioClip gear3;
	public AudioClip idleDown;
	public float lastChangeTime;
	public virtual void  Start (){}

	public virtual void  Update (){}

	public virtual IEnumerator  StartGear1 (){
		var sTime = Time.time;
		lastChangeTime = sTime;
		audio.Stop();
		audio.clip = gear1;
		audio.Play();
		// gear1 starts half a second in, and the wait is its length minus 0.5, so gear2 follows
		// when gear1 ends.
		audio.time = 0.5F;
		yield return new WaitForSeconds(audio.clip.length - 0.5F);
		if((lastChangeTime == sTime))
		{
			audio.clip = gear2;
			audio.Play();
			yield return new WaitForSeconds(audio.clip.length);
			if((lastChangeTime == sTime))
			{
				audio.clip = gear3;
				audio.Play();
				audio.loop = true;
			}
		}
	}

	public virtual IEnumerator  StartGear2 (){
		var sTime = Time.time;
		lastChangeTime = sTime;
		audio.Stop();
		audio.clip = gear2;
		audio.Play();
		yield return new WaitForSeconds(audio.clip.length);
		if((lastChangeTime == sTime))
		{
			audio.clip = gear3;
			audio.Play();
			audio.loop = true;
		}
	}

	public virtual IEnumerator  BackToIdle (){
		var sTime = Time.time;
		lastChangeTime = sTime;
		audio.clip = idleDown;
		audio.Play();
		// idleDown starts at 1.3 seconds but the wait is its length minus 1.7, so idle takes over
		// about 0.4 seconds before idleDown would end.
		audio.time = 1.3F;
		yield return new WaitForSeconds(audio.clip.length - 1.7F);
		if((lastChangeTime == sTime))
		{
			audio.clip = idle;
			audio.Play();
			audio.loop = true;
		}
	}
}
