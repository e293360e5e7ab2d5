/*
 * Scores one roll at a pin set. While the ball is inside this trigger, an overhead pin camera is
 * turned on. When the ball leaves, the downed pins among Pin0 to Pin9 are counted and turned into
 * coins, gauge and a frame score in DataManager, a pin sound plays and a label shows for one
 * second. prevPinCount carries the pins already down after the first roll, so the second roll
 * scores only new ones. Both triggers do nothing in stage 0 until MapManager reports the tutorial
 * pin set ready, and nothing after game over or stage clear.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Collections;

public class CheckCollider : MonoBehaviour {
	public GameObject boostBackground;
    public GameObject pinCamera;
	public Transform pinSetTran;
    public GameObject pinSet;
    public GameObject[] pin;
    Vector3[] pinPrevPos;
    bool[] pinLived;

    public GameObject addScoreLabel;
    public AudioClip[] sndPin;
    
    public GameObject console;
    public GameObject ball;

    public DataManager dataManager;

    Console consoleSc;
	BallScript ballSc;

    /// <summary>
    /// Pins down after the first roll of a frame; subtracted on the second roll and reset to 0
    /// after it.
    /// </summary>
    private int prevPinCount;
	private int playStage;
	
    void Start () {
        pin = new GameObject[10];
        pinPrevPos = new Vector3[10];
        pinLived = new bool[10];

        /* Data & Console Control Variables */
        console = GameObject.Find("Console");
        dataManager = console.GetComponent<DataManager>();
        consoleSc = console.GetComponent<Console>();


        /* Half Count System & Pin Camera Management */
        pinCamera = GameObject.Find("Pin Camera");
        pinCamera.GetComponent<Camera>().enabled = false;

		pinSetTran = gameObject.transform.parent;
        pinSet = gameObject.transform.parent.gameObject;

		for (int i = 0; i < 10; i++) {
			string pinName = "Pin" + i;
			pin[i] = pinSet.transform.FindChild (pinName).gameObject;
			pinPrevPos[i] = pin[i].transform.position;
			pinLived[i] = true;
		}

        addScoreLabel = GameObject.Find("AddScoreLabel");
        addScoreLabel.GetComponent<UILabel>().enabled = false;

        ball = GameObject.Find("ball");
        ballSc = ball.GetComponent<BallScript>();
        // Stage number read once at Start; stage 0 is the case where the tutorial pin-set check
        // applies.
        playStage = ObscuredPrefs.GetInt("PlayStage");
        boostBackground = GameObject.Find("BoostBackground");
    }
	
	void Update () {
	}

	void OnTriggerEnter (Collider _col){
        if (!GameObject.Find("Console").GetComponent<MapManager>().tutorialPinSetReady && playStage == 0) //테스트시 제한
            return;

        if (_col.GetComponent<Collider>().tag == "Ball"){
			if(consoleSc.isGameOver || consoleSc.isStageClear) //게임 오버 상태일시 제한
				return;

            // isChecking stops BallScript from resetting the boost button alpha while the ball is
            // in this zone.
            ballSc.isChecking = true;

            pinCamera.GetComponent<Camera>().enabled = true;
			// The pin camera sits 2 above and 1 behind the pin set and looks 0.5 past its centre.
			Vector3 camPos = pinSetTran.position;
			camPos.y += 2;
			camPos.z -= 1;
			pinCamera.transform.position = camPos;
			Vector3 lookPos = pinSetTran.position;
			lookPos.z += 0.5f;
			pinCamera.transform.LookAt (lookPos);
        }
	}

    IEnumerator CallForAddScoreLabel(){
		yield return new WaitForSeconds(1f);
        addScoreLabel.GetComponent<UILabel>().enabled = false;
        StopCoroutine(CallForAddScoreLabel());
    }

	void OnTriggerExit (Collider _col){
		if (!console.GetComponent<MapManager>().tutorialPinSetReady && playStage == 0) //테스트시 제한
            return;

		if (_col.GetComponent<Collider>().tag == "Ball") {
            if (consoleSc.isGameOver || consoleSc.isStageClear) //게임 오버 상태일시 제한
                return;
				
			ballSc.isChecking = false;

			pinCamera.GetComponent<Camera>().enabled = false;

            int pinCount = 0;

            // CheckPinLive refreshes each pin's isLived before counting, so pinCount is every pin
            // down in the set, including pins from an earlier roll.
            for (int i = 0; i < 10; i++) {
				pin[i].GetComponent<PinScript>().CheckPinLive ();
				if(!pin[i].GetComponent<PinScript>().isLived) {
					pinCount++;
				}
			}
            
            addScoreLabel.GetComponent<UILabel>().enabled = true;

            // When onStrike[9] is set, the previous count comes from afterScore[9], or is 0 once a
            // double strike has been recorded.
            if (dataManager.onStrike[9]) {
                if (!dataManager.onDoubleStrike) {
                    prevPinCount = dataManager.afterScore[9];
                } else {
                    prevPinCount = 0;
                }
            }

            // Example: 7 pins down after the first roll and 10 after the second gives pinScore 3.
            int pinScore = pinCount - prevPinCount;

            string addScoreLabelText = pinScore + " Pins!";

            // Each newly downed pin adds 0.02 to the ball's target gauge, capped at 1.
            ballSc.destGauge += 0.02f*pinScore; 
			if(ballSc.destGauge >= 1f)
				ballSc.destGauge = 1f;

			if(pinScore >= 1){
			    int coinAmount = pinScore;
			    dataManager.gainedCoin += coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds;
			    dataManager.RefreshGainedCoin();
			    
			    Vector3 posCoin = ballSc.nguiCamera.transform.position+new Vector3(-0.193f, 0.2775f, 0);
			    console.GetComponent<EffectManager>().CreateTextEffect(posCoin, coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds);
			}

            int pinScoreTemp = -1;

            // All ten pins down on round 1 counts as a spare, except in frame 9 with onStrike[9]
            // set, where it counts as another strike.
            if (pinCount == 10 && dataManager.round == 1) { //Spare! or Double Strike!

                if (dataManager.frame != 9 || !dataManager.onStrike[9]) { //Spare!
                    AudioSource.PlayClipAtPoint(sndPin[10], transform.position);
                    dataManager.onSpare[dataManager.frame] = true;
                    addScoreLabelText = "Spare!";
                } else { //Double Strike!
                    AudioSource.PlayClipAtPoint(sndPin[11], transform.position);
                    dataManager.onDoubleStrike = true;
                    addScoreLabelText = "Strike!";
                }
            } else { //Nice or etc..
                // In frame 10 with all pins down, the sound and strike logic use the full count of
                // 10, while pinScoreTemp keeps the real new-pin count for foreScore.
                if (dataManager.frame == 10 && pinCount == 10) {
                    pinScoreTemp = pinScore;
                    pinScore = pinCount;
                }

                // sndPin is indexed by pin count for 0 to 9, with 10 used for a spare and 11 for a
                // strike.
                switch (pinScore) { //Pin Count
                    case 0:
						AudioSource.PlayClipAtPoint(sndPin[0], transform.position);
                        break;
                    case 1:
						AudioSource.PlayClipAtPoint(sndPin[1], transform.position);
                        break;
                    case 2:
						AudioSource.PlayClipAtPoint(sndPin[2], transform.position);
                        break;
                    case 3:
						AudioSource.PlayClipAtPoint(sndPin[3], transform.position);
                        break;
                    case 4:
						AudioSource.PlayClipAtPoint(sndPin[4], transform.position);
                        break;
                    case 5:
						AudioSource.PlayClipAtPoint(sndPin[5], transform.position);
                        break;
                    case 6:
						AudioSource.PlayClipAtPoint(sndPin[6], transform.position);
                        break;
                    case 7:
						AudioSource.PlayClipAtPoint(sndPin[7], transform.position);
                        break;
                    case 8:
						AudioSource.PlayClipAtPoint(sndPin[8], transform.position);
                        break;
                    case 9:
						AudioSource.PlayClipAtPoint(sndPin[9], transform.position);
                        break;
                    case 10:
                        if (dataManager.frame != 10 || dataManager.onDoubleStrike || dataManager.onSpare[9]) { //Strike!
                            AudioSource.PlayClipAtPoint(sndPin[11], transform.position);
                            dataManager.onStrike[dataManager.frame] = true;

							// round is incremented only for frames below 9; when it was 0, the
							// code below then records this strike in afterScore rather than
							// foreScore.
							if(dataManager.frame < 9)
                        		dataManager.round++;

                            addScoreLabelText = "Strike!";
                        } else { //Extra Spare!
                            AudioSource.PlayClipAtPoint(sndPin[10], transform.position);
                            dataManager.onSpare[10] = true;
                            addScoreLabelText = "Spare!";
                        }
                        break;
                }
            }

            // Round 0 records the first roll in foreScore and keeps pinCount for the second roll;
            // any other round records afterScore and clears prevPinCount.
            if (dataManager.round == 0) { //First Trial in frame.
                if (pinScoreTemp != -1) {
                    dataManager.foreScore[dataManager.frame] = pinScoreTemp;
                } else {
                    dataManager.foreScore[dataManager.frame] = pinScore;
                }
                prevPinCount = pinCount; //For Spare Check on Second Trial.
            } else { //Second Trial in frame.
				dataManager.afterScore[dataManager.frame] = pinScore;
                prevPinCount = 0;
            }
            // SendMessage calls RefreshTotalScore by name on the DataManager object, so that
            // method name must match.
            dataManager.SendMessage("RefreshTotalScore");

            addScoreLabel.GetComponent<UILabel>().text = addScoreLabelText;
            StartCoroutine(CallForAddScoreLabel());
        }
	}
}
