/*
 * Runs the logo scene. Start fixes a 720x1280 fullscreen resolution, hides the caution sprite,
 * plays a sound and starts game service sign-in. A coroutine then shows the caution sprite after
 * three seconds and loads the Main scene three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LogoConsole : MonoBehaviour
{
    GameObject logoPanel;
    GameObject logo;
    GameObject cautionSpr;

    public AudioClip sndFire;

    IEnumerator CallLogo()
    {
        yield return new WaitForSeconds(3.0f);
        cautionSpr.SetActive(true);

        yield return new WaitForSeconds(3.0f);

        Application.LoadLevel("Main");
        StopCoroutine(CallLogo());
    }

    void Start()
    {
        Screen.SetResolution(720, 1280, true);
        cautionSpr = GameObject.Find("CautionSpr");
        cautionSpr.SetActive(false);

        GetComponent<AudioSource>().PlayOneShot(sndFire, 0.7f);
        // Signs the player in to the game services once, when the game starts.
        GameServiceManager.Init();

        StartCoroutine(CallLogo());
    }
}
