/*
 * Plays the knockdown, tap and cheering clips as one-shots on this object's AudioSource, each at
 * StaticSet.soundBalanceForStageSelect volume, so one shared value sets the loudness of all three.
 */
using UnityEngine;

public class SoundManagerInStageSelect : MonoBehaviour {
	public AudioClip sndKnockdown;
	public AudioClip sndTap;
	public AudioClip sndCheering;
	
	public void PlaySoundKnockdown()
	{
		// One-shot clips can overlap each other.
		GetComponent<AudioSource>().PlayOneShot(sndKnockdown,1f*StaticSet.soundBalanceForStageSelect);
	}
	public void PlaySoundTap()
	{
		GetComponent<AudioSource>().PlayOneShot(sndTap,1f*StaticSet.soundBalanceForStageSelect);
	}
	public void PlaySoundCheering()
	{
		GetComponent<AudioSource>().PlayOneShot(sndCheering,1f*StaticSet.soundBalanceForStageSelect);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
