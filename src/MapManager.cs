/*
 * Runs the endless lane loop of a bowling stage. Each time the ball rolls past z 30, it is sent
 * back to z -10 while the ground and lane pieces shift back, so the ball and pin set stay in place
 * and the scenery recycles. In a normal stage, each such pass slides the score board, checks for
 * stage clear, asks PinSetManager for a full or partial pin set, and advances round and frame on
 * the console's DataManager. Stage 0 instead steps a tutorial through its states, using
 * TutorialManager's isStateChanged as a one-shot flag.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapManager : MonoBehaviour
{
    public GameObject[] stageRootPrefab;

    public GameObject[] map;

    public GameObject ball;

    /// <summary>
    /// World units per local UI unit, read from the UI root's x scale so the board's local targets
    /// can be applied to its world position.
    /// </summary>
    private float scale;

    /// <summary>
    /// The score board slide runs until countTimeForMove passes this many seconds.
    /// </summary>
    private float limitTimeForMove = 1.0f;
    /// <summary>
    /// Distance in local units from the board to its target. Update moves by gap * scale *
    /// deltaTime each frame, so the whole gap is covered in about one second.
    /// </summary>
    private Vector3 gap;

    private GameObject energyBallSet;

    private GameObject console;

    private GameObject item;

    private GameObject grid;

    private GameObject scorePanel;

    public GameObject ground;

    /// <summary>
    /// Index of the lane the ball is rolling on; lanes curMap + 1 and curMap + 2 are placed ahead
    /// of it.
    /// </summary>
    private int curMap;
    private bool onMove;
    private float countTimeForMove;

    public GameObject stageRoot;

    public int playStage;

    public bool tutorialPinSetReady;

    public bool isRigidBodyAdded;

    public GameObject[] energyBalls;

    public GameObject musicBox;

    // Use this for initialization
    void Start()
    {
        //전역변수들.. 초기화
        playStage = ObscuredPrefs.GetInt("PlayStage");

        //받아온 플레이 스테이지에 따라 음악 설정
        musicBox = GameObject.Find("MusicBox");
        // The stage number picks both the music and the stage prefab, so it must be a valid index
        // into stageRootPrefab.
        musicBox.GetComponent<MusicManager>().playMusicStage(playStage);

        stageRoot = (GameObject)Instantiate(stageRootPrefab[playStage]);
        stageRoot.transform.position = new Vector3(0, 0, 0);

        ground = stageRoot.transform.Find("Ground").gameObject;

        //최소너비의 Ground와 붙여놓기
        ground.transform.position = new Vector3(0, -1, 300);

        scale = GameObject.Find("UI Root (2D)").transform.localScale.x;


        item = GameObject.Find("Item");
        grid = GameObject.Find("Grid");
        scorePanel = GameObject.Find("ScorePanel");
        console = GameObject.Find("Console");

        // The stage prefab must hold children Lane0 to Lane22; if one is missing, Find returns
        // null and the .gameObject access throws.
        map = new GameObject[23];

        for (int i = 0; i < 23; ++i)
        {
            string mapName = "Lane" + i;
            map[i] = stageRoot.transform.Find(mapName).gameObject;
        }
        //맵은 이동하고, 핀세트는 이동하지 않는다...(EffectManager에서)
        //플레이어 또한 이동하지 않는다...

        ball = GameObject.Find("ball");

        // 튜토리얼 모드에서 부스터를 비활성화 한다
        // Allow Booster
        if (playStage == 0)
        {
            // The tutorial hides the energy balls until state 3 turns them back on in Update. Only
            // this branch stores energyBallSet, and only the tutorial branch of Update uses it.
            energyBallSet = GameObject.Find("EnergyBallSet");
            energyBallSet.SetActive(false);
        }

        tutorialPinSetReady = false;
    }

    /// <summary>
    /// Sets the clear flag once; a second call returns without changes.
    /// </summary>
    void StageClearTrue()
    {
        if (console.GetComponent<Console>().isStageClear) return;

        console.GetComponent<Console>().isStageClear = true;
    }

    /// <summary>
    /// Reports whether this pass ends the stage, and marks it clear if so. It runs before round and
    /// frame advance, so frame 9 round 1 is the second throw of the last frame. That ends the stage
    /// only if none of the strike, double strike or spare flags at index 9 is set. Otherwise the
    /// pass moves on to frame 10 round 0, which ends the stage on the next pass.
    /// </summary>
    bool CheckStageClear()
    {
        //게임오버 or 스테이지 클리어시 모션 발동 금지...
        if (GetComponent<Console>().isGameOver) return false;

        //일반 1프레임을 치는 조건... SELECT STAGE용으로 수정
        if ((GetComponent<DataManager>().frame == 9 && GetComponent<DataManager>().round == 1))
        {
            if (console.GetComponent<DataManager>().onStrike[9] == false && console.GetComponent<DataManager>().onDoubleStrike == false && console.GetComponent<DataManager>().onSpare[9] == false)
            {
                StageClearTrue();
                return true;
            }
        }


        //best 10프레임을 치는 조건... SELECT STAGE용으로 수정
        else if ((GetComponent<DataManager>().frame == 10 && GetComponent<DataManager>().round == 0))
        {
            StageClearTrue();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Acts only on the second throw of a frame. It measures from the board's current local
    /// position to the target for that frame and sets onMove so that Update slides it. Frames
    /// outside 0 to 9 leave the board where it is.
    /// </summary>
    void MoveScoreBoard()
    {
        /*
                    frame     distance
            frame 0~2  0
            frame 3    -55
            frame 4    -110
            frame 5~9  -206
        */
        if (console.GetComponent<DataManager>().round == 1)
        {
            switch (console.GetComponent<DataManager>().frame)
            {
                case 0:
                case 1:
                case 2:
                    //스코어보드를 (0,0,0)으로 옮겨놓는다...
                    Vector3 startPos = scorePanel.transform.localPosition;
                    Vector3 endPos = new Vector3(0, 0, 0);

                    gap = endPos - startPos;
                    onMove = true;
                    break;
                case 3:
                    startPos = scorePanel.transform.localPosition;
                    endPos = new Vector3(-55, 0, 0);

                    gap = endPos - startPos;
                    onMove = true;
                    break;
                case 4:
                    startPos = scorePanel.transform.localPosition;
                    endPos = new Vector3(-110, 0, 0);

                    gap = endPos - startPos;
                    onMove = true;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    startPos = scorePanel.transform.localPosition;
                    endPos = new Vector3(-206, 0, 0);

                    gap = endPos - startPos;
                    onMove = true;
                    break;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The slide pauses while the game is over or cleared.
        if (onMove && console.GetComponent<Console>().isGameOver == false && console.GetComponent<Console>().isStageClear == false)
        {
            countTimeForMove = countTimeForMove + Time.deltaTime;

            Vector3 pos = scorePanel.transform.position;
            pos = pos + gap * scale * Time.deltaTime;
            scorePanel.transform.position = pos;

            Vector4 clip = scorePanel.GetComponent<UIPanel>().clipRange;
            // The clip range shifts opposite to the panel by the same local amount, so the visible
            // window stays fixed on screen while the board content scrolls through it.
            clip.x -= gap.x * Time.deltaTime;
            scorePanel.GetComponent<UIPanel>().clipRange = clip;



            // The last frame pushes the timer past 1.0, so the board travels a little beyond gap.
            // The next MoveScoreBoard measures from wherever the board stopped.
            if (countTimeForMove > limitTimeForMove)
            {
                countTimeForMove = 0;
                onMove = false;
            }
        }

        Vector3 ballPos = ball.transform.position;
        Vector3 groundPos = ground.transform.position;

        // A z above 30 means the ball has passed the end of its lane; everything below runs once
        // for each such pass.
        if (ballPos.z > 30)
        {
            // Clears isRigidBodyAdded and re-arms the ball's first-collision flag before the next
            // throw.
            isRigidBodyAdded = false;

            ball.GetComponent<BallScript>().isFirstCollision = true;

            if (playStage != 0)
            {
                MoveScoreBoard();

                // On clear or game over, the ball is not reset, and round and frame stay as they
                // are.
                if (CheckStageClear() || console.GetComponent<Console>().isGameOver)
                {
                    console.GetComponent<DataManager>().SendMessage("RefreshTotalScore");
                    //스코어 보드를 이동시켜서 스테이지 클리어나 게임오버를 확인할 수 있구나!
                    return;
                }

                console.GetComponent<EffectManager>().RePositionBlast();

                //그라운드를 연장시켜준다... 연장해줘야 동체가 추진력을 받아 날아간다고 생각하면 안됨.
                groundPos.z -= 40;
                // The ground moves back one lane length of 40, matching the ball's jump from past
                // z 30 back to z -10.
                ground.transform.position = groundPos;

                ballPos.z = -10;
                ball.transform.position = ballPos;

                //맨 마지막 맵으로 이동해야 합니다.

                //첫 번째 맵으로 이동하고, 두 전 번째 맵을 리셋시킵니다.
                Vector3 df = map[curMap].transform.position;
                // Recycling works in three moves. The lane just rolled moves back 80, the lane
                // ahead moves back 40 to sit under the ball, and lane curMap + 2 is placed at z
                // 40. For example, lanes at z 0 and 40 end at -80 and 0. Each pass adds one to
                // curMap, so the 23 lanes allow curMap up to 20 before curMap + 2 leaves the
                // array.
                df.z -= 80;
                map[curMap].transform.position = df;

                Vector3 res = map[curMap + 1].transform.position;
                res.z -= 40;
                map[curMap + 1].transform.position = res;

                map[curMap + 2].transform.position = new Vector3(0, 0, 40);

                //둘 다 40 remove.. but curMap will change

                //처음 맵을 이동시키는데 (-40), 현재 맵은 이동시키지 않습니다. 구간 - 50 
                //이미 이동시켜놨기 떄문입니다.

                curMap = curMap + 1;

                // Sets up pins for the next throw. After a second throw, a full set is made,
                // except when onStrike[9] is set without onDoubleStrike; then only standing pins
                // are kept. After a first throw, onStrike[9] brings a full set, and otherwise only
                // standing pins are kept.
                if (GetComponent<DataManager>().round == 1)
                {
                    if (console.GetComponent<DataManager>().onStrike[9])
                    {
                        if (console.GetComponent<DataManager>().onDoubleStrike)
                        {
                            console.GetComponent<PinSetManager>().SendMessage("CreatePinSet");
                        }

                        else
                        {
                            console.GetComponent<PinSetManager>().SendMessage("CleanPinSet");
                        }
                    }

                    else
                    {
                        console.GetComponent<PinSetManager>().SendMessage("CreatePinSet");
                    }
                }

                else if (GetComponent<DataManager>().round == 0)
                {
                    if (console.GetComponent<DataManager>().onStrike[9])
                    {
                        console.GetComponent<PinSetManager>().SendMessage("CreatePinSet");
                    }

                    else
                    {
                        console.GetComponent<PinSetManager>().SendMessage("CleanPinSet");
                    }
                }

                // Two rounds make a frame: frame 3 round 1 becomes round 2, which wraps to round 0
                // of frame 4.
                console.GetComponent<DataManager>().round++;

                if ((console.GetComponent<DataManager>().round >= 2))
                {
                    console.GetComponent<DataManager>().round = 0;
                    console.GetComponent<DataManager>().frame++;
                }



            }

            else if (playStage == 0)
            {
                // Tutorial state 7 ends the tutorial as a clear, once; the check below then stops
                // further processing.
                if (GetComponent<TutorialManager>().tutorState == 7 && GetComponent<TutorialManager>().isStateChanged)
                {
                    GetComponent<TutorialManager>().isStateChanged = false;
                    console.GetComponent<Console>().isStageClear = true; //승리 메시지 호출...
                    console.GetComponent<DataManager>().SendMessage("RefreshTotalScore");
                }

                if (console.GetComponent<Console>().isStageClear || console.GetComponent<Console>().isGameOver) return;

                //첫 투구 이후에... state 3이 되면, 2의 값이 리싯될때.. 3회의 1,2를 호출해준다.

                ballPos.z = -10;
                // Unlike a normal stage, the ball resets before any lane shift, and lanes recycle
                // only in state 3.
                ball.transform.position = ballPos;

                //state 4 -> 5 -> 6
                if (GetComponent<TutorialManager>().tutorState == 3)
                {
                    //InitForTutorial3으로 초기화 할 수 있음...
                    if (GetComponent<TutorialManager>().isStateChanged)
                    {
                        GetComponent<TutorialManager>().isStateChanged = false;

                        // Energy balls become available once, when state 3 begins.
                        energyBallSet.gameObject.SetActive(true);
                    }

                    console.GetComponent<EffectManager>().RePositionBlast();

                    Vector3 df = map[curMap].transform.position;
                    df.z -= 80;
                    map[curMap].transform.position = df;

                    Vector3 res = map[curMap + 1].transform.position;
                    res.z -= 40;
                    map[curMap + 1].transform.position = res;

                    map[curMap + 2].transform.position = new Vector3(0, 0, 40);

                    curMap = curMap + 1;


                    // A full gauge moves the tutorial to state 4 and raises the flag that the
                    // block below reads in this same pass.
                    if (GameObject.Find("ball").GetComponent<BallScript>().gauge >= 1.0f)
                    {
                        GetComponent<TutorialManager>().tutorState = 4;
                        GetComponent<TutorialManager>().isStateChanged = true;
                    }
                }

                //요기서 모든 존에 있는 핀들을 날려버리고, 믿삽2가 만들어지도록 리포지션으 해줌.(curmap이 1인 경우에만)
                if (GetComponent<TutorialManager>().tutorState == 4)
                {
                    if (GetComponent<TutorialManager>().isStateChanged)
                    {
                        GetComponent<TutorialManager>().isStateChanged = false;
                        GetComponent<TutorialManager>().boosterEnabled = true;

                        console.GetComponent<EffectManager>().RePositionBlast();

                        // 이전의 것 지우기
                        for (int i = 1; i <= 4; i++)
                        {
                            // Lanes 1 to 4 are parked behind at z -80, and lanes 5 and 6 take the
                            // current and next slots, so recycling resumes from curMap 5.
                            map[i].transform.position = new Vector3(0, 0, -80);
                        }

                        // 당분간 이럴 예정
                        map[5].transform.position = new Vector3(0, 0, 0);
                        map[6].transform.position = new Vector3(0, 0, 40);

                        curMap = 5;
                        //핀 삭제하고 다시 깔아줘야 됨, 초기화시키면 됨.(현재 존만)                

                        GetComponent<TutorialManager>().InitTutor4();
                    }
                }

                // Energy Ball을 Pannel 위치에 클릭되었을때 액션
                if (GetComponent<TutorialManager>().tutorState == 6)
                {
                    if (GetComponent<TutorialManager>().isStateChanged)
                    {
                        GetComponent<TutorialManager>().isStateChanged = false;
                        // InitTutor6 runs once for each entry into state 6.
                        GetComponent<TutorialManager>().InitTutor6();
                    }
                }
            }

            // Data is printed once per pass in both modes, unless an earlier return ended the
            // pass.
            GetComponent<DataManager>().PrintData();
        }
    }
}
