/*
 * Sets this object's AudioSource to the track for a stage, with stages 0 and 1 sharing
 * musicStage1, then plays it looped at volume 0.05 until stopMusic.
 */
using UnityEngine;

public class MusicManagerInStageSelect : MonoBehaviour {
	
	public AudioClip musicStage1;
	public AudioClip musicStage2;
	public AudioClip musicStage3;

	public void playMusicStage(int stage)
	{
		// Any other stage number replays the current clip.
		switch(stage)
		{
		case 0:
		case 1: 	
			GetComponent<AudioSource>().clip = musicStage1;
			break;
		case 2:		
			GetComponent<AudioSource>().clip = musicStage2;
			break;
		case 3: 	
			GetComponent<AudioSource>().clip = musicStage3;
			break;
		}
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().volume = 0.05f;
		GetComponent<AudioSource>().Play();
	}
	public void stopMusic()
	{
		GetComponent<AudioSource>().Stop();
	}
}
