using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs the StageSelect scene. The camera rests at one of three stops, Dest0 to Dest2, for stages 1 to
/// 3, and CameraScript reports each arrival through moveState. Play loads the stage in view.
/// </summary>
public class StageSelectConsole : MonoBehaviour {
	public int moveState;
	public float countTime;

	private GameObject stageCamera;
	private Vector3 startPos;
	private Vector3 destPos;
	private int destState;
	private bool isMoving;
	private float countTimeForMove;
	private float limitTimeForMove = 1.0f;

	private DataManagerInStageSelect dataManager;
	private MusicManagerInStageSelect musicManager;
	private SoundManagerInStageSelect soundManager;

	// Use this for initialization
	void Start () {
		dataManager = GetComponent<DataManagerInStageSelect>();
		musicManager = GetComponent<MusicManagerInStageSelect>();
		soundManager = GetComponent<SoundManagerInStageSelect>();
		stageCamera = GameObject.Find("Main Camera");

		// Stage 1 is in view while the tutorial has not been cleared (PlayStage 0).
		moveState = destState = Mathf.Max(0, ObscuredPrefs.GetInt("PlayStage") - 1);
		stageCamera.transform.position = GameObject.Find("Dest" + moveState).transform.position;
		musicManager.playMusicStage(moveState + 1);
	}

	// Update is called once per frame
	void Update () {
		countTime += Time.deltaTime;
		if(!isMoving)
			return;

		countTimeForMove += Time.deltaTime;
		stageCamera.transform.position = Vector3.Lerp(startPos, destPos, countTimeForMove / limitTimeForMove);

		// The travel ends once the camera is at the stop and CameraScript has reported it.
		if(countTimeForMove >= limitTimeForMove && moveState == destState)
		{
			isMoving = false;
			musicManager.playMusicStage(moveState + 1);
		}
	}

	void MoveTo(int stop) {
		soundManager.PlaySoundTap();
		if(isMoving || stop < 0 || stop > 2)
			return;

		destState = stop;
		startPos = stageCamera.transform.position;
		destPos = GameObject.Find("Dest" + stop).transform.position;
		countTimeForMove = 0;
		isMoving = true;
	}

	void OnClickLeft () {
		MoveTo(moveState - 1);
	}

	void OnClickRight () {
		MoveTo(moveState + 1);
	}

	void OnClickPlay () {
		soundManager.PlaySoundKnockdown();
		// While PlayStage is still 0 the tutorial has not been cleared, and stage 0 is played.
		if(ObscuredPrefs.GetInt("PlayStage") != 0)
			ObscuredPrefs.SetInt("PlayStage", moveState + 1);
		Application.LoadLevel("HelloWorld");
	}

	/// <summary>
	/// The ball sold in the store (shop slot 1) becomes owned, as InitShopBtnsState gives it in the
	/// paid build.
	/// </summary>
	public void PurchaseSuccess(bool hasReceipt) {
		if(!hasReceipt)
			return;

		dataManager.shopBtnsState[1] = 2;
		dataManager.SaveShopBtnsState();
		soundManager.PlaySoundCheering();
	}
}
