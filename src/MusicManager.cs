/*
 * Plays looping stage music at volume 0.05 on the attached AudioSource. Stages 0 and 1 share the
 * first clip, and stages 2 and 3 have their own. Any other value replays whatever clip the source
 * already holds.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip musicStage1, musicStage2, musicStage3;


    public void playMusicStage(int stage)
    {
        switch (stage)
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
