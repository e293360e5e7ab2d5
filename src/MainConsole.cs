/*
 * Drives the main menu. Start turns off debug logging, fixes the resolution and parks the quit
 * panel off screen. The button handlers start the game, open or close the quit confirmation, or
 * open store pages. Play stops the menu music, plays a click sound and loads StageSelect after 1.5
 * seconds. The quit panel is shown and hidden by moving it between x 0 and x 700, with the play
 * button hidden or restored to match, and Escape toggles between the two states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainConsole : MonoBehaviour
{
    public AudioClip sndKnockdown;

    GameObject mainPanel;
    GameObject quitPanel;

    bool isQuitClicked;
    bool isPlayClicked = false;

    GameObject musicBox;

    bool coroutineChecked = true;
    void Start()
    {
        // 디버그가 너무 무겁습니다.
        Debug.logger.logEnabled = false;

        Screen.SetResolution(720, 1280, true);

        //musicBox 컴포넌트 있는 음악 상자
        musicBox = GameObject.Find("MusicBox");

        //기본 패널, 종료 패널 게임 오브젝트 받아오기!
        mainPanel = GameObject.Find("MainPanel");
        quitPanel = GameObject.Find("QuitPanel");

        //초기 설정 
        mainPanel.SetActive(true);
        // x 700 keeps the quit panel out of view; OnClickQuitInMain brings it to x 0.
        quitPanel.transform.localPosition = new Vector3(700, 0, 0);

        // Resets the stored screen state to 0 each time the main menu opens.
        PlayerPrefs.SetInt("ScreenState", 0);
    }

    IEnumerator CallPlayInMain()
    {
        yield return new WaitForSeconds(1.5f);

        SceneManager.LoadScene("StageSelect");

        StopCoroutine(CallPlayInMain());
    }

    void OnClickPlayInMain()
    {
        // Ignores repeated taps during the 1.5 second wait, so the click sound and scene load
        // start only once.
        if (isPlayClicked) return;

        isPlayClicked = true;

        //메인씬에 있는 음악 끄기!
        musicBox.GetComponent<AudioSource>().Stop();

        //클릭 소리 내기!
        GetComponent<AudioSource>().PlayOneShot(sndKnockdown, 1.0f);
        StartCoroutine(CallPlayInMain());
    }

    void OnClickQuitInMain()
    {
        isQuitClicked = true;
        quitPanel.transform.localPosition = new Vector3(0, 0, 0);
        // The play button stays hidden while the quit panel is open and comes back through
        // OnClickNoInMain.
        mainPanel.transform.FindChild("PlayButtonInMain").gameObject.SetActive(false);
    }

    void OnClickReview()
    {
        // The review link opens only for the free version; any other version type does nothing.
        if (StaticSet.versionType == VERSION_TYPE.FREE_VERSION)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        }
    }

    void OnClickPelnoLor()
    {
        Application.OpenURL("https://play.google.com/store/search?q=pub%3ASample%20Games");
    }

    void OnClickYesInMain()
    {
        Application.Quit();
    }

    void OnClickNoInMain()
    {
        isQuitClicked = false;
        quitPanel.transform.localPosition = new Vector3(700, 0, 0);
        mainPanel.transform.FindChild("PlayButtonInMain").gameObject.SetActive(true);
    }

    IEnumerator CallEscape()
    {
        yield return null;
        coroutineChecked = true;
        StopCoroutine(CallEscape());
    }

    void Update()
    {
        // Escape opens the quit panel when it is hidden and closes it when it is shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // coroutineChecked locks the Escape toggle until CallEscape clears it one frame later, so
            // a single press flips the panel only once.
            if (!isQuitClicked && coroutineChecked)
            {
                coroutineChecked = false;
                OnClickQuitInMain();
                StartCoroutine(CallEscape());
            }
            else if (isQuitClicked && coroutineChecked)
            {
                coroutineChecked = false;
                OnClickNoInMain();
                StartCoroutine(CallEscape());
            }
        }
    }
}
