/*
 * Runs the in-game tutorial on playStage 0 and switches it off on every other stage. On stage 0,
 * Start enables the side guards' colliders, shows the panel, clears boosterEnabled and sets
 * tutorState to 1. On other stages, tutorState 0 makes Update return at once. Each public
 * InitTutor method sets up one step by moving or hiding the label and image and lighting one
 * shadow, and the last two also advance tutorState and raise isStateChanged. Update hides the
 * panel on some pushes and shows it again after a pause in input.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {

	/// <summary>
	/// The tutorial steps kept in tutorState. Later steps are plain numbers: InitTutor5 moves on to 6 and
	/// InitTutor6 to 7.
	/// </summary>
	public static class TutorState {
		public const int NONE = 0;
		public const int STEP_1 = 1;
		public const int STEP_2 = 2;
		public const int STEP_3 = 3;
		public const int STEP_4 = 4;
		public const int STEP_5 = 5;
	}
	
	public UISlicedSprite boostBackgroundSpr;
	public GameObject[] tutorialShadow;

	public GameObject pinSetOri;
	public GameObject pinSetIns;
	public GameObject console;
	public GameObject tutorialPanel;
	public GameObject tutorialLabel;
	public GameObject tutorialImage;
	public GameObject shadow;
	public GameObject rightGuard;
	public GameObject leftGuard;
	public GameObject tutorialObstacleSet;
	
	/// <summary>
	/// -1 for left, 1 for right; the value is kept while nothing is pushed.
	/// </summary>
	public int touchDir;
	public int tutorState;
	private float countTime;
	/// <summary>
	/// Seconds of no pushing before Update shows the panel again; the test is strict, so exactly 2
	/// s is not enough.
	/// </summary>
	private float limitTime = 2f;
	public Camera nguiCamera;
	
	public bool isStateChanged;
	
	public bool boosterEnabled;
	
	/// <summary>
	/// Turning every shadow off first leaves only the given one lit.
	/// </summary>
	private void TurnOnTutorialShadow(int index)
	{
		TurnOffTutorialShadowAll();
		tutorialShadow[index].SetActive(true);
	}
	private void TurnOffTutorialShadowAll()
	{
		for(int i=0;i<tutorialShadow.Length;i++)
			tutorialShadow[i].SetActive(false);
	}
	
	/// <summary>
	/// Started from Start on every stage, so the step-1 layout and shadow 0 are set even where the
	/// panel is hidden.
	/// </summary>
	private IEnumerator CallTutor0()
	{
		tutorialLabel.transform.localPosition = new Vector3(104f, 92f, 0);
		tutorialImage.transform.localPosition = new Vector3(120f, -64f, 0);
		TurnOnTutorialShadow(0);
		yield return null;
		StopCoroutine(CallTutor0());
	}
	public void InitTutor2()
	{
		// Find only sees active objects, so this reference is kept for InitTutor6 to reactivate
		// the set after it is hidden here.
		tutorialObstacleSet = GameObject.Find ("TutorialObstacleSet");
		tutorialObstacleSet.SetActive(false);
		GetComponent<SoundManager>().PlaySoundCheering ();
		tutorialLabel.transform.localPosition = new Vector3(-104f, 92f, 0);
		tutorialImage.transform.localPosition = new Vector3(-120f, -64f, 0);
		TurnOnTutorialShadow(1);
		tutorialLabel.GetComponent<UILabel>().text = "Push down\nLeft side";
		tutorialImage.GetComponent<UISprite>().spriteName = "ControlLeft";
	}
	public void InitTutor3()
	{
		GetComponent<SoundManager>().PlaySoundCheering ();
		tutorialLabel.transform.localPosition = new Vector3(-77f, 80f, 0);
		tutorialImage.transform.localPosition = new Vector3(95f, 90f, 0);
		TurnOnTutorialShadow(2);
		tutorialLabel.GetComponent<UILabel>().text = "Take\nEnergy ball";
		tutorialImage.GetComponent<UISprite>().spriteName = "ControlEnergyBall";
	}
	public void InitTutor4()
	{
		GetComponent<SoundManager>().PlaySoundCheering ();
		boostBackgroundSpr.alpha = 1f;
		tutorialLabel.transform.localPosition = new Vector3(0f, 165, 0);
		tutorialImage.transform.localPosition = new Vector3(0, 20, 0);
		tutorialLabel.GetComponent<UILabel>().text = "Push\nBoost Button";
		tutorialImage.GetComponent<UISprite>().spriteName = "ControlBooster";
		TurnOnTutorialShadow(3);
		// Needs an active object named ball that carries BallScript.
		GameObject.Find ("ball").GetComponent<BallScript>().limitTimeForBoost = 16f;
	}
	public void InitTutor5()
	{
		tutorialLabel.GetComponent<UILabel>().enabled = false;
		tutorialImage.GetComponent<UISprite>().enabled = false;
		TurnOffTutorialShadowAll();
		GameObject.Find ("BoostBackground").GetComponent<UISlicedSprite>().alpha = 0.2f;
		tutorState = 6;
		isStateChanged = true;
	}
	public void InitTutor6()
	{
		tutorialObstacleSet.SetActive(true);
		
		console.GetComponent<PinSetManager>().SendMessage("CreatePinSet");
		console.GetComponent<MapManager>().tutorialPinSetReady = true;
		tutorState = 7;
		isStateChanged = true;
	}
	// Use this for initialization
	void Start () {
		console = GameObject.Find ("Console");
		tutorialPanel = GameObject.Find ("TutorialPanel");
		tutorialLabel = GameObject.Find ("TutorialLabel");
		tutorialImage = GameObject.Find ("TutorialImage");
		shadow = GameObject.Find ("Shadow");
		rightGuard = GameObject.Find ("RightGuard");
		leftGuard = GameObject.Find ("LeftGuard");
		int playStage = GetComponent<MapManager>().playStage;
		switch(playStage)
		{
		default:
			rightGuard.gameObject.GetComponent<Collider>().enabled = false;
			leftGuard.gameObject.GetComponent<Collider>().enabled = false;
			tutorialPanel.gameObject.SetActive(false);
			tutorState = 0;
			boosterEnabled = true;
			break;
		case 0:
			rightGuard.gameObject.GetComponent<Collider>().enabled = true;
			leftGuard.gameObject.GetComponent<Collider>().enabled = true;
			tutorialPanel.gameObject.SetActive(true);
			tutorState = 1;
			boosterEnabled = false;
			break;
		}
		StartCoroutine(CallTutor0());
	}
	
	// Update is called once per frame
	void Update () {
		// Non-tutorial stages start at 0, so they never reach the panel logic.
		if(tutorState == 0)
			return;
		
		if(console.GetComponent<Console>().isPauseClicked)
			return;
		if(console.GetComponent<Console>().isGameOver)
			return;
		
		// Any push restarts the idle timer. The panel hides unless the pushed side is allowed for
		// the step: in state 1 a left push keeps it and a right push hides it, state 2 is the
		// reverse, and in state 4 neither side hides it.
		if(BallScript.leftPushing || BallScript.rightPushing)
		{
			
			// If both sides are held, left wins.
			if(BallScript.leftPushing == true)
				touchDir = -1;
			else
			if(BallScript.rightPushing == true)
				touchDir = 1;

			//Hide
			if(touchDir == -1 && tutorState != 1 && tutorState != 4)
			{
				tutorialPanel.gameObject.SetActive(false);
			}
			else
			if(touchDir == 1 && tutorState != 2 && tutorState != 4)
			{
				tutorialPanel.gameObject.SetActive(false);
			}
			
			//Restart
			countTime = 0;
		}
        else
		{
			if(BallScript.leftPushing == false && BallScript.rightPushing == false)
			{
				//Show
				countTime += Time.deltaTime;
				
				// With limitTime at 2, the panel shows again a little over 2 s after the last
				// release, whatever the step.
				if(countTime > limitTime)
				{
					tutorialPanel.gameObject.SetActive(true);
				}
			}
		}
	}
}
