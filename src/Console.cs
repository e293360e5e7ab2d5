/*
 * Drives the in-game HUD: pausing and resuming from the pause button or the Escape key, the quit
 * confirmation, the end-of-game panel, and left and right touch input passed to static fields on
 * BallScript. Pausing sets Time.timeScale to 0, hides the boost and steering controls and stops
 * sound, and resuming undoes each of those steps. Both directions start CallPause, so
 * coroutineChecked turns true one frame after the toggle. GameOverTrue asks DataManager to finish
 * the score and fills the result labels. It adds the run's coins to the total once, marks the
 * stage cleared when isClear is true, and saves and reports through ReportAndSave; the panel
 * itself appears after a one-second wait.
 */
using UnityEngine;
using System.Collections;

public class Console : MonoBehaviour {
	public SoundManager soundManager;

	public UISlicedSprite boostBackgroundSpr;
	public UISlicedSprite rightBackgroundSpr;
	public UISlicedSprite leftBackgroundSpr;

	public GameObject retryButton;

	public GameObject tutorPanel;

	public GameObject pausePanel;

	public GameObject console;
	public GameObject boostBtn;
	public GameObject pauseBtn;
	public GameObject gameOverPanel;
	public GameObject questionPanel;
	
	public GameObject scoreDataLabelInGameOver;
	public GameObject gainedEnergyBallDataLabelInGameOver;
	public GameObject newRecordSpr;

	public GameObject stageRecordLabelInGameOver;
	public GameObject scoreLabelInGameOver;
	public GameObject gainedEnergyBallLabelInGameOver;
	public GameObject gameOverLabel;
	public GameObject stageClearBonusLabel;

	/// <summary>
	/// isStageClear and isGameOver make Update ignore Escape; DataManager.CallTotalScore reads
	/// isStageClear to pick the bonus path, and DataManager.Update stops on isGameOver.
	/// </summary>
	public bool	isStageClear;
	public bool isPauseClicked;
	/// <summary>
	/// Set to false at each pause toggle and back to true by CallPause one frame later.
	/// </summary>
	public bool coroutineChecked;
	
	public bool isGameOver;
	/// <summary>
	/// Guards GameOverTrue so gainedCoin is added to totalCoin at most once.
	/// </summary>
	public bool isTotalCoinUpdated;
	/// <summary>
	/// True while the quit confirmation is open, so Escape returns to the pause panel instead of
	/// resuming.
	/// </summary>
	public bool isQuestionClicked;

	public GameObject musicBox;
	public DataManager dataManager;

	// Use this for initialization
	void Start () {
		Screen.SetResolution( 720, 1280, true );

		// GameObject.Find returns only active objects, so each panel is looked up before it is
		// deactivated here; the tutorial panel stays active.
		tutorPanel=GameObject.Find("TutorialPanel");
		musicBox=GameObject.Find("MusicBox");
		pausePanel=GameObject.Find("PausePanel");
		pausePanel.SetActive(false);
		questionPanel=GameObject.Find("QuestionPanel");
		questionPanel.SetActive(false);
		console=GameObject.Find("Console");
		boostBtn=GameObject.Find("BoostButton");
		pauseBtn=GameObject.Find("PauseButton");
		gameOverPanel=GameObject.Find("GameOverPanel");
		scoreDataLabelInGameOver=GameObject.Find("ScoreDataLabelInGameOver");
		gainedEnergyBallDataLabelInGameOver=GameObject.Find("GainedEnergyBallDataLabelInGameOver");
		stageRecordLabelInGameOver=GameObject.Find("StageRecordLabelInGameOver");
		stageClearBonusLabel=GameObject.Find("StageClearBonusLabel");
		stageClearBonusLabel.GetComponent<UILabel>().enabled=false;
		scoreLabelInGameOver=GameObject.Find("ScoreLabelInGameOver");
		gainedEnergyBallLabelInGameOver=GameObject.Find("GainedEnergyBallLabelInGameOver");
		newRecordSpr=GameObject.Find("NewRecordSpr");
		newRecordSpr.GetComponent<UISprite>().enabled=false;
		gameOverLabel=GameObject.Find("GameOverLabel");
		
		// Deactivated last because its child labels above are found by name, and Find would return
		// null for them once the panel is inactive.
		gameOverPanel.SetActive(false);	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing once the run has ended.
			if(isGameOver || isStageClear){
				return;
			}
			
			if(!isPauseClicked)
			{
				// Same pause steps as OnClickPause, including stopping sound and hiding the
				// tutorial panel on stage 0.
				boostBtn.GetComponent<Collider>().enabled=false;
				boostBackgroundSpr.enabled=false;
				rightBackgroundSpr.enabled=false;
				leftBackgroundSpr.enabled=false;

				coroutineChecked=false;
				
				isPauseClicked=true;
				Time.timeScale=0.0f;

				pausePanel.SetActive(true);
				soundManager.StopSound();
				if(dataManager.playStage==0 ){
					tutorPanel.SetActive(false);
				}
				StartCoroutine(CallPause());
			}
			else if(isPauseClicked)
			{
				// With the quit question open, Escape acts as No and goes back to the pause panel
				// rather than resuming.
				if(isQuestionClicked){
					OnClickNo();

				}else if(!isQuestionClicked){
					boostBtn.GetComponent<Collider>().enabled=true;
					boostBackgroundSpr.enabled=true;
					rightBackgroundSpr.enabled=true;
					leftBackgroundSpr.enabled=true;
					
					coroutineChecked=false;
					
					isPauseClicked=false;
					Time.timeScale=1.0f;

					pausePanel.SetActive(false);
					soundManager.ResumeSound();
					if(dataManager.playStage==0 ){
						tutorPanel.SetActive(true);
					}
					StartCoroutine(CallPause());
				}
			}
		}
	}

	/// <summary>
	/// Runs at game end and before leaving the scene: it persists DataManager state, then reports
	/// the score and achievements through GameServiceManager.
	/// </summary>
	public void ReportAndSave()
	{
		print ("ReportAndSave");
		dataManager.SaveData();
		GameServiceManager.ReportScoreOnly();
		GameServiceManager.reportAchievementsOnly();
	}

	IEnumerator CallGameOver()
	{
		// WaitForSeconds uses scaled time, so this delay only runs out while Time.timeScale is
		// above zero; OnClickYes restores it to 1 before calling GameOverTrue.
		yield return new WaitForSeconds(1);
		gameOverPanel.SetActive(true);
		// Stage 0 is handled as the tutorial, which gets no retry button.
		if(dataManager.playStage!=0)
		{
			retryButton.SetActive(true);
		}
		else
		{
			retryButton.SetActive(false);
		}
		StopCoroutine(CallGameOver());
	}


	public void GameOverTrue(bool isClear){

		Debug.Log("⏯️ GameOverTrue");
		dataManager.TurnOffAllMultiplyCoinObj();
		tutorPanel.SetActive(false);
		GameObject.Find("BallShadow").GetComponent<Projector>().enabled=false;
		GameObject.Find("CoinLabel").GetComponent<UILabel>().enabled=false;
		GameObject.Find("CoinEnergyBall").gameObject.GetComponent<ParticleSystem>().Stop();
		musicBox.GetComponent<MusicManager>().stopMusic();
		soundManager.StopSoundFullCharge();
		
		// Boost and pause input are disabled so the finished run cannot be resumed or paused
		// again.
		boostBtn.GetComponent<Collider>().enabled=false;
		boostBackgroundSpr.enabled=false;
		rightBackgroundSpr.enabled=false;
		leftBackgroundSpr.enabled=false;

		pauseBtn.GetComponent<Collider>().enabled=false;
		pauseBtn.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().enabled=false;
		
		StartCoroutine(CallGameOver());

		// SendMessage reaches the non-public RefreshTotalScore, and its coroutine runs
		// synchronously up to its first yield, so finalScore is already recomputed when the next
		// line reads it.
		dataManager.SendMessage("RefreshTotalScore");
		scoreDataLabelInGameOver.GetComponent<UILabel>().text=""+dataManager.finalScore;

		// The new record mark is shown only for real stages, not the tutorial.
		if(dataManager.isHighScoreAchieved && dataManager.playStage!=0){
			newRecordSpr.GetComponent<UISprite>().enabled=true;
		}

		gainedEnergyBallDataLabelInGameOver.GetComponent<UILabel>().text=""+dataManager.gainedCoin;

		// The guard keeps repeated calls from counting the same coins twice: gainedCoin 50 on
		// totalCoin 200 gives 250 once, not 300.
		if (!isTotalCoinUpdated) {
			isTotalCoinUpdated = true;
			dataManager.totalCoin+= dataManager.gainedCoin;
		}
		
		if(dataManager.playStage!=0)
		{
			stageRecordLabelInGameOver.GetComponent<UILabel>().text = "Stage " + dataManager.playStage + " Record";
		}
		else
		{
			stageRecordLabelInGameOver.GetComponent<UILabel>().text = "Tutorial Record";
		}
		
		if(!isClear)
		{
			gameOverLabel.GetComponent<UILabel>().text = "Game Over";
			gameOverLabel.GetComponent<UILabel>().color = new Color(1.0f, 0.45f, 0.45f);
			soundManager.PlaySoundBooing();
			
			PlayerPrefs.SetInt("ScreenState", 0);
		}
		else if(isClear)
		{
			PlayerPrefs.SetInt("ScreenState", 0);
			// stageClearFlag has four entries, so playStage must be 0 to 3 here; ReportAndSave
			// below persists the flag.
			dataManager.stageClearFlag[dataManager.playStage] = 1;
			
			// With tutorState 0 the stage-clear text and bonus label are shown; any other value
			// shows the tutorial clear text and hides the score and record labels.
			if(gameObject.GetComponent<TutorialManager>().tutorState==0)
			{
				gameOverLabel.GetComponent<UILabel>().text = "Stage Clear";
				stageClearBonusLabel.GetComponent<UILabel>().enabled=true;
				
			}
			else if(gameObject.GetComponent<TutorialManager>().tutorState!=0)
			{
				gameOverLabel.GetComponent<UILabel>().text = "Tutorial\nClear";
				gameOverLabel.transform.localPosition = new Vector3(0, 100, 0);
				
				scoreDataLabelInGameOver.GetComponent<UILabel>().enabled = false;
				gainedEnergyBallDataLabelInGameOver.GetComponent<UILabel>().enabled = false;
				scoreLabelInGameOver.GetComponent<UILabel>().enabled = false;
				gainedEnergyBallLabelInGameOver.GetComponent<UILabel>().enabled = false;
				stageRecordLabelInGameOver.GetComponent<UILabel>().enabled = false;
			}
			
			gameOverLabel.GetComponent<UILabel>().color = new Color(0.2f, 1.0f, 0.0f);
			soundManager.PlaySoundCheering();
		}
		ReportAndSave();

	}

	/// <summary>
	/// yield return null resumes on the next frame even while Time.timeScale is 0, so
	/// coroutineChecked becomes true one frame after each pause toggle.
	/// </summary>
	IEnumerator CallPause()
	{
		yield return null;
		coroutineChecked=true;
		StopCoroutine(CallPause());
	}
	
	/// <summary>
	/// Toggles between paused and running. The two branches mirror each other and the Escape
	/// handling in Update and OnClickContinue, so a change to one should be matched in the others.
	/// </summary>
	void OnClickPause()
	{
		if(!isPauseClicked)
		{
			boostBtn.GetComponent<Collider>().enabled=false;
			boostBackgroundSpr.enabled=false;
			rightBackgroundSpr.enabled=false;
			leftBackgroundSpr.enabled=false;
			
			coroutineChecked=false;
			
			isPauseClicked=true;
			Time.timeScale=0.0f;
			
			pausePanel.SetActive(true);
			soundManager.StopSound();
			if(dataManager.playStage==0 ){
				tutorPanel.SetActive(false);
			}
			StartCoroutine(CallPause());
		}
		else if(isPauseClicked)
		{
			boostBtn.GetComponent<Collider>().enabled=true;
			boostBackgroundSpr.enabled=true;
			rightBackgroundSpr.enabled=true;
			leftBackgroundSpr.enabled=true;
			
			coroutineChecked=false;
			
			isPauseClicked=false;
			Time.timeScale=1.0f;
			
			pausePanel.SetActive(false);
			soundManager.ResumeSound();
			if(dataManager.playStage==0 ){
				tutorPanel.SetActive(true);
			}
			StartCoroutine(CallPause());
		}
	}

	/// <summary>
	/// Opens the quit confirmation over the paused game; the pause button is disabled so it cannot
	/// unpause the game behind the question.
	/// </summary>
	void OnClickToMenu()
	{
		questionPanel.SetActive(true);
		pausePanel.SetActive(false);
		pauseBtn.GetComponent<Collider>().enabled=false;
		pauseBtn.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().enabled=false;
		isQuestionClicked=true;

	}
	void OnClickYes()
	{
		// Time scale goes back to 1 first so the game-over panel's delay can elapse. OnClickPause
		// then takes its resume branch because the game is still paused, and GameOverTrue disables
		// the controls again.
		Time.timeScale=1F;
		OnClickPause();
		questionPanel.SetActive(false);
		isGameOver=true;
		GameOverTrue(false);
	}
	void OnClickNo()
	{
		questionPanel.SetActive(false);
		pausePanel.SetActive(true);
		pauseBtn.GetComponent<Collider>().enabled=true;
		pauseBtn.transform.FindChild("Background").gameObject.GetComponent<UISlicedSprite>().enabled=true;
		isQuestionClicked=false;
	}
	void OnClickConfirm()
	{
		// Finishing the tutorial with its clear flag set moves the saved play stage to 1.
		if(dataManager.playStage==0 && dataManager.stageClearFlag[dataManager.playStage]==1 )
		{
			dataManager.SavePlayerStage(1);
		}
		ReportAndSave();
		// The ad check below still runs after the scene load is requested.
		Application.LoadLevel("StageSelect");

		// show admob ads
		if( MonoSingleton<AdmobManager>.Instance.CheckInterstitialAsCondition() )
		{
			MonoSingleton<AdmobManager>.Instance.ShowInterstitialAds(false);
		}
	}
	void OnClickRefresh()
	{
		// Time.timeScale is global and outlives the scene, so it is reset before reloading.
		Time.timeScale=1F;

		ReportAndSave();

		if( MonoSingleton<AdmobManager>.Instance.CheckInterstitialAsCondition() )
		{
			MonoSingleton<AdmobManager>.Instance.ShowInterstitialAds(false);
		}
		Application.LoadLevel("HelloWorld");

	}
	/// <summary>
	/// Resumes unconditionally, matching the resume branch of OnClickPause.
	/// </summary>
	void OnClickContinue()
	{
		boostBtn.GetComponent<Collider>().enabled=true;
		boostBackgroundSpr.enabled=true;
		rightBackgroundSpr.enabled=true;
		leftBackgroundSpr.enabled=true;
		
		coroutineChecked=false;
		
		isPauseClicked=false;
		Time.timeScale=1.0f;
		
		pausePanel.SetActive(false);
		soundManager.ResumeSound();
		if(dataManager.playStage==0 ){
			tutorPanel.SetActive(true);
		}
		
		StartCoroutine(CallPause());
	}
	/// <summary>
	/// Press handlers set the direction in recentDir (1 right, -1 left) and a held flag; release
	/// clears only the held flag, so recentDir keeps the last direction.
	/// </summary>
	public void OnPressRight()
	{
		BallScript.recentDir=1;
		BallScript.rightPushing=true;
	}
	public void OnReleaseRight()
	{
		BallScript.rightPushing=false;
	}
	public void OnPressLeft()
	{
		BallScript.recentDir=-1;
		BallScript.leftPushing=true;
	}
	public void OnReleaseLeft()
	{
		BallScript.leftPushing=false;
	}
}
