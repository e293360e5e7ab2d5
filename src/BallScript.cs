/*
 * Drives the player's ball. At Start it reads stats from DataManager. Each frame it steers with
 * torque from the static left/right push flags, pushes forward until velocity.z reaches
 * limitSpeed, and keeps the follow camera behind the ball. Trigger contacts collect energy balls
 * for coins and gauge, while slow and jump pads lower limitSpeed or launch the ball upward.
 * Collisions handle obstacles, pins, tutorial steps and landing on the bottom, which ends the
 * game. The progress-bar gauge eases toward destGauge; when it is full, OnClickBoost starts a
 * boost that raises limitSpeed, pulls the camera in, lets obstacles be smashed for coins, and then
 * cools down before ending.
 */
using UnityEngine;
using System.Collections;

public class BallScript : MonoBehaviour {
    /// <summary>
    /// While a side is held, h ramps toward ±1 at this rate per second: at 0.8, full steer from 0
    /// takes 1.25 seconds.
    /// </summary>
    public float sense = 0.8f; //좌우 민감도

    public SoundManager soundManager;
    public EffectManager effectManager;
    public Console consoleSc;
    public TutorialManager tutorialManager;

    private float accelPower; // 속도를 늘려줄 상수
    private float controlPower; // 공의 반대력 상수

    public float speed = 1f; //전진속도

    public GameObject camParent; // 카메라 부모
    public GameObject camera; // 메인 카메라
    public float limitSpeed;
    private IEnumerator slowPad; // the running recovery of the last slow pad
    private int count;
    public Camera nguiCamera;

    /// <summary>
    /// Steering value kept between -1 and 1; it is reset to 0 on release or when the direction
    /// changes.
    /// </summary>
    public float h;
    public int touchDir = 0;
    public int prevTouchDir = 0;

    public GameObject console;

    public GameObject frameBall;

    //Boost Attributes
    public bool isBoost = false;
    public bool isCooling = false;
    public bool isChecking = false;
    /// <summary>
    /// Seconds since the current boost started; Update compares it with limitTimeForBoost to enter
    /// cooling and to end the boost.
    /// </summary>
    public float countTimeForBoost;
    public float limitTimeForBoost;
    public float gauge;
    /// <summary>
    /// gauge is the value shown on the bar; Update eases it toward destGauge, the target that
    /// pickups and hits raise and that is capped at 1.
    /// </summary>
    public float destGauge = 0f;
    public UISlider progress;
    public GameObject blast;
    /// <summary>
    /// Start time, start position and distance of the current camera lerp; Update divides elapsed
    /// seconds by journeyLength, so the camera moves one unit per second.
    /// </summary>
    public float startTime;
    private float journeyLength;

    /// <summary>
    /// Set true when a boost starts; only the first pin contact after that plays the pin explosion
    /// and knockdown effects.
    /// </summary>
    public bool isFirstCollision = true;
    public GameObject explosion;
    public GameObject explosionSmall;

    public GameObject gaugeEffectOri;
    public GameObject gaugeEffectIns;

    public bool isJumping = false;

    /// <summary>
    /// Toggled every 0.15 seconds during cooling to blink frameBall on and off.
    /// </summary>
    public bool boostFlag;
    private float boostFlagTime;

    public GameObject notEnoughEnergyLabel;
    public GameObject boostBtn;

    public GameObject camViewPoint;
    private Vector3 tempRot;
    private bool isCameraShake = false;

    /// <summary>
    /// Edge flag so the full-charge effect and button sprite change run once per fill, not on every
    /// frame.
    /// </summary>
    private bool isGaugeFull = false;
    private Vector3 startPos;
    private DataManager dataManager;

    /// <summary>
    /// These are not written in this class; Update reads them to choose the steering direction and
    /// to detect a switch of side.
    /// </summary>
    public static bool leftPushing = false;
    public static bool rightPushing = false;
    public static int recentDir = 0;

    void Start () {
        console = GameObject.Find("Console");
        dataManager = console.GetComponent<DataManager>();

		// Called first so that statsControl, statsSpeed and statsBoostDuration are read after
		// DataManager has set them.
		dataManager.SetStats();

        //material 가져오기
        GetComponent<Collider>().material.dynamicFriction = dataManager.statsControl;
        limitSpeed = dataManager.statsSpeed;
        limitTimeForBoost = dataManager.statsBoostDuration;

        gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", dataManager.ballTexture);


        accelPower = 200f;
        controlPower = 10f;
        camera = GameObject.Find("Main Camera");
        camParent = GameObject.Find("CamParent");
        soundManager.PlaySoundBall();

        frameBall = GameObject.Find("FrameBall");
        // Parks frameBall far off the track at x = 800; the boost code moves it behind the ball to
        // show it and back here to hide it.
        frameBall.transform.position = new Vector3(800, 0, 0);

        progress = GameObject.Find("ProgressBar").GetComponent<UISlider>();
        blast = Resources.Load("EnergyBlast") as GameObject;

        explosion = Resources.Load("Explosion") as GameObject;
        explosionSmall = Resources.Load("ExplosionSmall") as GameObject;

        gaugeEffectOri = Resources.Load("GaugeEffect") as GameObject;

        notEnoughEnergyLabel = GameObject.Find("NotEnoughEnergyLabel");
        notEnoughEnergyLabel.GetComponent<UILabel>().enabled = false;

        boostBtn = GameObject.Find("BoostBackground");

        camViewPoint = GameObject.Find("CamViewPoint");
    }

	/// <summary>
	/// Recovery after a slow pad: speed stays at half for 2 seconds, then 75% for 2 seconds, then
	/// returns to full. Example: with statsSpeed 10 the limit goes 5, then 7.5, then 10. Each step
	/// is skipped while boosting so it does not override the boost speed.
	/// </summary>
	IEnumerator CallSlowPad(){
		yield return new WaitForSeconds(2f);
		if(!isBoost) limitSpeed = dataManager.statsSpeed*0.75f;
		yield return new WaitForSeconds(2f);
		if(!isBoost) limitSpeed = dataManager.statsSpeed;
		StopCoroutine(CallSlowPad());
	}

	void OnTriggerEnter (Collider _col){
		if(consoleSc.isGameOver || consoleSc.isStageClear) //게임 오버 상태일시 제한
            return;

		if (_col.GetComponent<Collider>().tag == "EnergyBall"){
            if (consoleSc.isGameOver)
                return;

			int coinAmount = 1; // 일단 1개 먹을 때 1씩 올려주도록.
			//계산값 표시.
			dataManager.gainedCoin += coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds;
			dataManager.RefreshGainedCoin();
			
			
			// Random.Range with int arguments excludes the maximum, so randomInt is -2 to 1 and
			// the text x offset lies between -0.313 and -0.283.
			int randomInt = Random.Range(-2, 2);
			float randomValue = -0.293f+0.01f*randomInt;
			Vector3 posCoin = nguiCamera.transform.position+new Vector3(randomValue, 0.2775f, 0);
			effectManager.CreateTextEffect (posCoin, coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds);
			effectManager.CreateBlast (_col.transform.position);
			soundManager.PlaySoundGetEnergy ();
			// The energy ball is moved out of play to (100, 100, 100) and its particles stopped
			// instead of being destroyed.
			_col.gameObject.transform.position = new Vector3 (100, 100, 100);
			_col.gameObject.GetComponent<ParticleSystem> ().Stop ();

			//화면 게이지 채워주기
			destGauge += 0.04f;
			if(destGauge >= 1f)
				destGauge = 1f;
		}

		if (_col.GetComponent<Collider>().tag == "SlowPad"){
			// Pads have no effect during a boost, so the boost speed is never reduced by them.
			if(isBoost) return;
			limitSpeed = dataManager.statsSpeed*0.5f;

			soundManager.PlaySoundSlow();
			effectManager.CreateSlow(_col.gameObject.transform.position);
			// Any recovery that is still running is stopped first, so timers from an earlier pad
			// cannot restore speed early.
			if(slowPad != null) StopCoroutine(slowPad);
			slowPad = CallSlowPad();
			StartCoroutine(slowPad);
		}

		if (_col.GetComponent<Collider>().tag == "JumpPad"){
			if(isBoost) return;
			GetComponent<Rigidbody>().AddForce(new Vector3(0, 1200, 0));

			soundManager.PlaySoundJump();
			effectManager.CreateSlow(_col.gameObject.transform.position);
			// isJumping lets the next contact with the Lane layer play the landing sound once.
			isJumping = true;
		}
	}

	/// <summary>
	/// Five seconds after being smashed, an obstacle is moved to (50, 50, 50) and its Rigidbody
	/// removed, so it stops simulating.
	/// </summary>
	IEnumerator CallObstacle(GameObject _colObj){
		yield return new WaitForSeconds(5f);
		_colObj.transform.position = new Vector3(50f, 50f, 50f);
		Destroy(_colObj.GetComponent<Rigidbody>());
		StopCoroutine(CallObstacle(_colObj));
	}

	IEnumerator CallShake(){
		yield return new WaitForSeconds(0.3f);
		isCameraShake = false;
		StopCoroutine(CallShake());
	}
	
	// When Collide to Obstacle or front or end wall.
	void OnCollisionEnter (Collision _col){
        if (consoleSc.isGameOver || consoleSc.isStageClear) //게임 오버 상태일시 제한
            return;

		// The tutorial advances from step 1 to step 2 on hitting the right guard, then from step 2
		// to step 3 on hitting the left guard; guard hits in other steps change nothing.
		if(tutorialManager.tutorState != TutorialManager.TutorState.NONE){
			if(_col.gameObject.name == "RightGuard" && tutorialManager.tutorState == TutorialManager.TutorState.STEP_1){
				tutorialManager.tutorState = TutorialManager.TutorState.STEP_2;
				tutorialManager.InitTutor2();
			}
			if(_col.gameObject.name == "LeftGuard" && tutorialManager.tutorState == TutorialManager.TutorState.STEP_2){
				tutorialManager.tutorState = TutorialManager.TutorState.STEP_3;
				tutorialManager.isStateChanged = true;
				tutorialManager.InitTutor3();
			}
		}

		if(_col.collider.gameObject.layer == LayerMask.NameToLayer("Lane") && isJumping){
			soundManager.PlaySoundThrow();
			isJumping = false;
		}

        if (_col.collider.gameObject.layer == LayerMask.NameToLayer("Obstacle")) { //If Ball Collide to Obstacle. ~~
			isCameraShake = true;
			StartCoroutine(CallShake());

            if (isBoost) {
                int coinAmount = 0;
                // Example: with coinMultiple 2 and coinMultipleAds 1, a large obstacle gives 5*2*1
                // = 10 coins and adds 0.02*5 = 0.1 to the target gauge, since the gauge uses the
                // unmultiplied amount.
                if (_col.collider.tag == "ObstacleLarge") { coinAmount = 5; } 
                else if (_col.collider.tag == "Obstacle") { coinAmount = 3; }

				dataManager.gainedCoin += coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds;
				dataManager.RefreshGainedCoin();
				
				destGauge += 0.02f*coinAmount;
				if(destGauge >= 1f)
					destGauge = 1f;

				//gauge 증가 부여.

				Vector3 posCoin = nguiCamera.transform.position+new Vector3(-0.193f, 0.2775f, 0);
				effectManager.CreateTextEffect(posCoin, coinAmount*dataManager.coinMultiple*dataManager.coinMultipleAds);
                effectManager.CreateExplosion(transform.position);

                soundManager.PlaySoundExplosion();

                Vector3 distPos = _col.gameObject.transform.position - transform.position;

                    // Pushes the obstacle away from the ball with a force that grows with their
                    // distance.
                    _col.gameObject.GetComponent<Rigidbody>().AddForce(distPos * 100f);

				StartCoroutine(CallObstacle(_col.gameObject));
            } else if (!isBoost) {
                soundManager.PlaySoundImpact();
            }
        }

        // Landing on Bottom ends the game through consoleSc.GameOverTrue(false).
        if (_col.gameObject.tag == "Bottom" && !consoleSc.isGameOver && !consoleSc.isStageClear) {
            soundManager.PlaySoundThrow();
			consoleSc.isGameOver = true;
			consoleSc.GameOverTrue(false);
        }
		
		if (_col.gameObject.tag == "Pin") {
			if (isBoost && isFirstCollision) {
				isCameraShake = true;
				StartCoroutine(CallShake());

				/* 보스트 핀일시 코드 부분-No1 */
				isFirstCollision = false;
				effectManager.CreateExplosion (_col.gameObject.transform.position);
				soundManager.PlaySoundExplosion ();
				soundManager.PlaySoundKnockdown ();
				
				string pinName;
                // Looks up Pin0 to Pin9 under the hit pin's parent and pushes outward those within
                // 0.84 units of the ball; all ten names must exist under that parent.
                for (int i = 0; i < 10; i++) { //Push only nearby pins.
                    pinName = "Pin" + i;
                    GameObject targetPin = _col.transform.parent.Find(pinName).gameObject;
                    float dist = Vector3.Distance(targetPin.gameObject.transform.position, transform.position);
                    if (dist < 0.84f) {
                        Vector3 distVec = targetPin.gameObject.transform.position - transform.position;
                        targetPin.gameObject.GetComponent<Rigidbody>().AddForce(distVec * 10f);
                    }
                }
            }
            else if (!isBoost && isFirstCollision) {
                isFirstCollision = false;
                effectManager.CreateExplosionSmall (_col.gameObject.transform.position);
                soundManager.PlaySoundKnockdown ();
            }
        }
	}

	IEnumerator CallNotEnoughEnergy(){
		notEnoughEnergyLabel.GetComponent<UILabel>().enabled = true;
		yield return new WaitForSeconds(0.7f);
		notEnoughEnergyLabel.GetComponent<UILabel>().enabled = false;
		StopCoroutine(CallNotEnoughEnergy());
	}

    /// <summary>
    /// Only the displayed gauge counts: a boost needs gauge, not destGauge, to have reached 1.
    /// </summary>
    void OnClickBoost() {
        if (consoleSc.isGameOver) //게임 오버 상태일시 제한
            return;

        // During the tutorial the button works only once boosterEnabled is set, and a press in
        // step 4 moves the tutorial to step 5.
        if (tutorialManager.tutorState != TutorialManager.TutorState.NONE) { //튜토리얼중일때
			if(!tutorialManager.boosterEnabled)
				return;

			if(tutorialManager.tutorState == TutorialManager.TutorState.STEP_4){
				tutorialManager.tutorState = TutorialManager.TutorState.STEP_5;
				tutorialManager.InitTutor5();
			}
		}

        if (isBoost) //이미 부스트 상테일때 제한
            return;

        // With too little gauge, the not-enough label is shown for 0.7 seconds and nothing else
        // happens.
        if(gauge < 1f){
			StartCoroutine(CallNotEnoughEnergy());
            //show notEnoughLabel.
            return;
        }

        //-------기본 부스트 부분-------

        destGauge = 0f;
        // With destGauge at 0, Update eases gauge down at 0.25 per second, so the bar drains from
        // full in about four seconds.
        isBoost = true;
		limitSpeed=dataManager.statsSpeed*2.2f;
		countTimeForBoost = 0f;

		soundManager.PlaySoundBoost();
        soundManager.StopSoundFullCharge();

         startTime = Time.time;
		startPos = camera.transform.localPosition;
		// The camera pulls in from its current local position toward (0, -0.5, -0.5).
		journeyLength = Vector3.Distance(startPos, new Vector3(0, -0.5f, -0.5f));

        isFirstCollision = true;
        boostFlag = false;
    }

    void Update () {
        //gauge bar에서 점차 증가시키며 보여지게 할 gauge value
        if (gauge < destGauge-0.02f) {
			gauge += Time.deltaTime/4f;
        } else if (gauge > destGauge+0.02f) {
            gauge -= Time.deltaTime / 4f;
        } else {
			gauge = destGauge;
        }

        // The full-charge effect runs only on the change to full, and only if no gauge effect
        // instance is already live.
        if (gauge >= 1f && !isGaugeFull) {
            isGaugeFull = true;
            //Gauge on fire effect live.

            //FULL CHARGE.
            if (!effectManager.gaugeEffectIns.GetComponent<GaugeEffectScript>().isLived) {

                Vector3 pos = nguiCamera.transform.position + new Vector3(0.5121f, 0.6281143f, 0);
                effectManager.CreateGaugeEffect(pos);
                soundManager.PlaySoundFullCharge();

                boostBtn.GetComponent<UISlicedSprite>().spriteName = "BoostBlue";
                // While the ball is in the pin-check zone, the button alpha is left unchanged.
                if (!isChecking) {
                    boostBtn.GetComponent<UISlicedSprite>().alpha = 1;
                }
            }
        } else if (gauge < 1f && isGaugeFull) {
            isGaugeFull = false;
            effectManager.RemoveGaugeEffect();
            gaugeEffectIns = null;

            boostBtn.GetComponent<UISlicedSprite>().spriteName = "BoostGray";
            boostBtn.GetComponent<UISlicedSprite>().alpha = 0.2f;
        }

        progress.sliderValue = gauge;

        /* Camera Management */
        if(!(consoleSc.isStageClear || consoleSc.isGameOver)){
            // The camera rig sits 1.3 above and 2.6 behind the ball and looks at a point 1.5
            // ahead; during a shake that point moves by the same random amount, up to ±0.05, on
            // all three axes.
            Vector3 camPos = transform.position;
            camPos.y += 1.3f;
            camPos.z -=  2.6f;
            camParent.transform.position = camPos;

            Vector3 viewPos = transform.position;
            viewPos.z += 1.5f;
            if(isCameraShake && !consoleSc.isPauseClicked){
                float randFloat = Random.Range(-0.05f, 0.05f);
                viewPos.x += randFloat;
                viewPos.y += randFloat;
                viewPos.z += randFloat;
            }
            
			//공 근처까지 보라봐야 한다.
			camViewPoint.transform.position = viewPos;
            camera.transform.LookAt(viewPos);
        }

        if (isBoost) {
            countTimeForBoost += Time.deltaTime;

            if (!isCooling) { //for camera post
                // fracJourney is elapsed time divided by distance, and Lerp clamps at 1 once the
                // camera arrives.
                float distCovered = (Time.time - startTime);
                float fracJourney = distCovered / journeyLength;

                camera.transform.localPosition = Vector3.Lerp(startPos, new Vector3(0, -0.5f, -0.5f), fracJourney);

                // Cooling begins 2.7 seconds before the boost ends: speed returns to normal and
                // the camera starts back toward (0, 0, 0). Example: with limitTimeForBoost 5,
                // boost speed lasts 2.3 seconds and cooling 2.7.
                if (countTimeForBoost > limitTimeForBoost-2.7f) {
                    limitSpeed=dataManager.statsSpeed;
                    isCooling = true;

                    startTime = Time.time;
					startPos = new Vector3(0, -0.5f, -0.5f);
                    journeyLength = Vector3.Distance(startPos, new Vector3(0, 0f, 0f));
                } else {
                    Vector3 pos = transform.position;
                    pos += new Vector3(0, 0.145f, -1.11f);
                    frameBall.transform.position = pos;
                }
            } else if (isCooling) {
                // During cooling, frameBall is shown when boostFlag is true and hidden when it is
                // false.
                if (!boostFlag) {
                    frameBall.transform.position = new Vector3(800, 0, 0);
                } else if (boostFlag) {
                    Vector3 pos = transform.position;
                    pos += new Vector3(0, 0.145f, -1.11f);
                    frameBall.transform.position = pos;
                }

                boostFlagTime += Time.deltaTime;
                if (boostFlagTime > 0.15f) {
                    boostFlagTime = 0f;
                    boostFlag = !boostFlag;
                }

                float distCovered = (Time.time - startTime);
                float fracJourney = distCovered / journeyLength;

                camera.transform.localPosition = Vector3.Lerp(startPos, new Vector3(0, 0, 0), fracJourney);
                
                // Once the full duration has passed, the boost ends, frameBall is parked and the
                // blink timer is reset for the next boost.
                if (countTimeForBoost > limitTimeForBoost) {
                    isCooling = false;
                    frameBall.transform.position = new Vector3(800, 0, 0);

                    boostFlagTime = 0f;
                    isBoost = false;
                }
            }
        }

        /* 일반 조작, 베타값 조정 */
        Vector3 rolling = new Vector3 (0, 0, 1);
		int tutorState = tutorialManager.tutorState;
		if (leftPushing || rightPushing) {
			if(!(consoleSc.isGameOver || consoleSc.isStageClear)){
				if (leftPushing){
					touchDir = -1;
				} else if(rightPushing){
					touchDir = 1;
				}
				
				// Steering restarts from 0 when recentDir differs from the last direction used.
				if(recentDir != prevTouchDir){ //Change right to left, left to right.
					h = 0;
				}

				// The tutorial blocks left steering in step 1 and right steering in step 2.
				if(touchDir == -1 &&  tutorState !=  TutorialManager.TutorState.STEP_1){
					if(h > -1)
						h -= Time.deltaTime * sense;
					else
						h = -1;
				} else if (touchDir == 1 &&  tutorState !=  TutorialManager.TutorState.STEP_2){
					if (h < 1)
						h += Time.deltaTime * sense;
					else
						h = 1;
				}

				prevTouchDir = touchDir;
			}
		} else if(!leftPushing && !rightPushing){
			h = 0;
		}

        //실제 힘 적용 부분
        rolling = rolling * -h * controlPower;
        // Torque about the z axis is -h times controlPower, so its size is at most 10.
        GetComponent<Rigidbody> ().AddTorque (rolling);

		// A forward force of accelPower is added each frame only while forward speed is below
		// limitSpeed; this is how slow pads and boosts change speed. No force is added while
		// paused.
		if (GetComponent<Rigidbody> ().velocity.z < limitSpeed && !consoleSc.isPauseClicked) {
			GetComponent<Rigidbody> ().AddForce (new Vector3 (0, 0, accelPower));
		}
	}

}
