/*
 * Collects the in-game sounds in one place. Most effects play as one-shots on the ball's
 * AudioSource, each scaled by soundBalanceForIngame. The full-charge sound uses this object's own
 * AudioSource, and the rolling sound loops on the ball's source with its assigned clip. Muting and
 * unmuting work through volume rather than stopping, so loops keep running silently.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioClip sndBall;
    public AudioClip sndGetEnergy;
    public AudioClip sndBoost;
    public AudioClip sndExplosion;
    public AudioClip sndBooing;
    public AudioClip sndCheering;
    public AudioClip sndImpact;
    public AudioClip sndKnockdown;
    public AudioClip sndSlow;
    public AudioClip sndJump;
    public AudioClip sndThrow;

    public GameObject ball;

    // Use this for initialization
    void Start()
    {
        // Every method except PlaySoundFullCharge and StopSoundFullCharge goes through the object
        // named ball found here.
        ball = GameObject.Find("ball");
    }

    public void PlaySoundThrow()
    {
        // With soundBalanceForIngame at 1.0, the effective level is the listed factor, here 0.8.
        // PlayOneShot is also scaled by the source's own volume, so StopSound silences later
        // one-shots too.
        ball.GetComponent<AudioSource>().PlayOneShot(sndThrow, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundJump()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndJump, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundSlow()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndSlow, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundKnockdown()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndKnockdown, 1f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundImpact()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndImpact, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundCheering()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndCheering, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundBooing()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndBooing, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundExplosion()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndExplosion, 0.8f * StaticSet.soundBalanceForIngame);
    }


    public void PlaySoundGetEnergy()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndGetEnergy, 0.5f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundBoost()
    {
        ball.GetComponent<AudioSource>().PlayOneShot(sndBoost, 0.8f * StaticSet.soundBalanceForIngame);
    }

    public void PlaySoundFullCharge()
    {
        GetComponent<AudioSource>().Play();
        GetComponent<AudioSource>().volume = 0.1f * StaticSet.soundBalanceForIngame;
    }

    public void StopSoundFullCharge()
    {
        GetComponent<AudioSource>().Stop();
    }

    public void RemoveSound()
    {
        ball.GetComponent<AudioSource>().Stop();
    }

    public void PlaySoundBall()
    {
        ball.GetComponent<AudioSource>().Play();
        ball.GetComponent<AudioSource>().loop = true;
        // Plays whatever clip the ball's AudioSource holds, set to loop at full level.
        ball.GetComponent<AudioSource>().volume = 1f * StaticSet.soundBalanceForIngame;
    }

    //Pause창의 SOUND OFF를 했을떄 작동... 여튼.
    public void ResumeSound()
    {
        ball.GetComponent<AudioSource>().volume = 1f * StaticSet.soundBalanceForIngame;
        // Restores the ball source to full and this object's source to 0.15.
        GetComponent<AudioSource>().volume = 0.15f * StaticSet.soundBalanceForIngame;
    }

    public void StopSound()
    {
        // Only the volumes drop to zero; the sources keep playing, so ResumeSound brings them back
        // mid-play.
        ball.GetComponent<AudioSource>().volume = 0f;
        GetComponent<AudioSource>().volume = 0f;
    }
}
