/*
 * Keeps bowling-style scores for ten frames plus an eleventh slot for the extra ball of the last
 * frame, draws them onto named scoreboard labels, and stores per-stage records and coins. Start
 * sizes the arrays, finds the labels, reads the current stage and loads saved data. Each
 * RefreshTotalScore call recomputes per-frame sums, settles pending strike and spare bonuses for
 * earlier frames, and then runs CallTotalScore, which builds running totals and the final score
 * before PrintData redraws the board. High-score, today-score and clear-flag values for four
 * stages go to ObscuredPrefs and coins to PlayerPrefs, while Update keeps the ad coin multiplier
 * countdown current.
 */
using UnityEngine;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataManager : MonoBehaviour {
	/// <summary>
	/// Index of the current frame: 0 to 9 for regular frames and 10 for the extra ball; it indexes
	/// all the score arrays.
	/// </summary>
	public int frame;
	/// <summary>
	/// A strike bonus for the previous frame is locked in only when round is 1.
	/// </summary>
	public int round;
	public int resultScore;
	/// <summary>
	/// The score arrays have 11 entries each, and index 10 holds the extra ball of the last frame.
	/// </summary>
	public int[] foreScore;
	public int[] afterScore;
	public int[] bonusScore;
	public int[] sumScore;
	public int[] totalScore;
	
	public int finalScore;

	/// <summary>
	/// Per-stage arrays, sized 4 in Start and indexed by playStage.
	/// </summary>
	public int[] highScore;
	public int[] todayScore;
	public int[] stageClearFlag;

	public int playStage;
	public int playBallType;

	public float statsSpeed;
	public float statsControl;
	public float statsBoostDuration;

	public Texture ballTexture;

	public GameObject[] foreLabel;
	public GameObject[] afterLabel;
	public GameObject[] totalLabel;
	public GameObject finalLabel;
	public GameObject coinLabel;

	public bool[] onStrike;
	public bool[] onSpare;
	public bool onDoubleStrike;

	/// <summary>
	/// Makes CallTotalScore call Console.GameOverTrue(true) at most once.
	/// </summary>
	public bool isGameOverTrueCalled;
	public bool isHighScoreAchieved;

	public int gainedCoin;
	public int totalCoin;

	public int coinMultiple=1; // 2 for player with coin multiply ball 

	public int coinMultipleAds=1;
	
	public GameObject coinMultipleTextObj; // used only for coin multiplies ball

	public GameObject coinMultipleAdsTextObj; // used to show xN text during admob ads activate
	public GameObject coinMultipleTimeTextObj; // used to show remaining time text during admob ads activate 

	public UILabel coinMultipleAdsText;
	public UILabel coinMultipleTimeText; // show 00:30 like this

	public Console console;

	void Update(){
		// The countdown and multiplier reset stop once the run has ended.
		if( console.isGameOver )
		{
			return;
		}

		int waitTime = MonoSingleton<AdmobManager>.Instance.GetDoubleRemainTimeSec();
		if( waitTime > 0 )
		{
			// Formats seconds as minutes and seconds: 75 gives 01:15.
			coinMultipleTimeText.text = string.Format( "{0:00}:{1:00}", waitTime / 60, waitTime % 60 );
		}
		else
		{
			// When the ad bonus time runs out, the multiplier drops back to 1 and isDouble is
			// cleared, which hides both indicators below.
			coinMultipleAds =1 ;
			MonoSingleton<AdmobManager>.Instance.isDouble = false;
		}


		if(MonoSingleton<AdmobManager>.Instance.isDouble )
		{
			coinMultipleTimeTextObj.SetActive(true);
			coinMultipleAdsTextObj.SetActive(true);
		}
		else
		{
			coinMultipleTimeTextObj.SetActive(false);
			coinMultipleAdsTextObj.SetActive(false);
		}
	}
	void Start () {
		frame=0;
		
		// Scoring arrays get 11 slots, but afterLabel and totalLabel only 10, since the extra ball
		// uses only foreLabel[10].
		onStrike=new bool[11];
		onSpare=new bool[11];
		
		foreScore=new int[11];
		afterScore=new int[11];
		bonusScore=new int[11];
		sumScore=new int[11];
		totalScore=new int[11];
		foreLabel=new GameObject[11];
		afterLabel=new GameObject[10];
		totalLabel=new GameObject[10];
		
		finalLabel=new GameObject();
		coinLabel=GameObject.Find("CoinLabel");
		
		for(int i=0; i<10;i++)
		{
			// Labels are found by name: i = 0 finds Label_1_1, Label_1_2 and Label_1_total.
			string foreLabelName="Label_"+(i+1)+"_1";
			string afterLabelName="Label_"+(i+1)+"_2";
			string totalLabelName="Label_"+(i+1)+"_total";
			
			foreLabel[i]=GameObject.Find(foreLabelName);
			afterLabel[i]=GameObject.Find(afterLabelName);
			totalLabel[i]=GameObject.Find(totalLabelName);
		}
		foreLabel[10]=GameObject.Find("Label_10_3");
		highScore=new int[4];
		todayScore=new int[4];
		stageClearFlag=new int[4];
		
		// Read before LoadData and PrintData because both index the per-stage arrays with
		// playStage.
		playStage=ObscuredPrefs.GetInt("PlayStage");

		LoadData();
		PrintData();
		RefreshGainedCoin();
	}

	/// <summary>
	/// Reads the selected ball type, sets the coin multipliers and their indicators, and loads that
	/// ball's texture and stats.
	/// </summary>
	public void SetStats(){
		playBallType = PlayerPrefs.GetInt("PlayBallType");
		
		coinMultipleTimeTextObj.SetActive(false);
		coinMultipleAdsTextObj.SetActive(false);
		coinMultipleTextObj.SetActive(false);
		// coinMultipleAds is replaced only while the ad bonus is active; otherwise it keeps its
		// current value.
		if( MonoSingleton<AdmobManager>.Instance.isDouble )
		{
			coinMultipleAds = MonoSingleton<AdmobManager>.Instance.currentCoinAdMultiply;
			coinMultipleAdsText.text = "x" +MonoSingleton<AdmobManager>.Instance.currentCoinAdMultiply;
			coinMultipleAdsTextObj.SetActive(true);
			coinMultipleTimeTextObj.SetActive(true);
		}

		if(playBallType == 1 || playBallType == 2){
			coinMultiple = 2;

			coinMultipleTextObj.SetActive(true);
			
		}else{
			
			coinMultiple = 1;
		}
		// The combined multiplier moves the text: ball type 1 with an ad multiplier of 2 gives 4
		// and x = -130, while 2 without ads gives x = -180.
		if( coinMultiple * coinMultipleAds >= 4 )
		{
			coinMultipleTextObj.transform.localPosition = new Vector2(-130, 122);
		}
		else
		{
			coinMultipleTextObj.transform.localPosition = new Vector2(-180, 122);
		}

		switch(playBallType){
		case 0:
		// Unlisted ball types fall through to the stats and texture of type 0.
		default:
			ballTexture = Resources.Load("BallTexture/ball_0") as Texture;
			statsSpeed=4.0F;
			statsControl=0.1F;
			statsBoostDuration=4.0F;
			break;
		case 1:
			ballTexture = Resources.Load("BallTexture/ball_1") as Texture;
			statsSpeed=4.0F;
			statsControl=0.45F;
			statsBoostDuration=5.5F;
			break;
		case 2:
			ballTexture = Resources.Load("BallTexture/ball_2") as Texture;
			statsSpeed=4.0F;
			statsControl=0.55F;
			statsBoostDuration=5;
			break;
		case 11:
			ballTexture = Resources.Load("BallTexture/ball_11") as Texture;
			statsSpeed=4.0F;
			statsControl=0.1F;
			statsBoostDuration=5;
			break;
		case 12:
			ballTexture = Resources.Load("BallTexture/ball_12") as Texture;
			statsSpeed=4.0F;
			statsControl=0.1F;
			statsBoostDuration=5.5F;
			break;
		case 13:
			ballTexture = Resources.Load("BallTexture/ball_13") as Texture;
			statsSpeed=4.0F;
			statsControl=0.2F;
			statsBoostDuration=6;
			break;
		case 14:
			ballTexture = Resources.Load("BallTexture/ball_14") as Texture;
			statsSpeed=4;
			statsControl=0.3F;
			statsBoostDuration=6.5F;
			break;	
		case 21:
			ballTexture = Resources.Load("BallTexture/ball_21") as Texture;
			statsSpeed=4.0F;
			statsControl=0.35F;
			statsBoostDuration=4.0F;
			break;
		case 22:
			ballTexture = Resources.Load("BallTexture/ball_22") as Texture;
			statsSpeed=4.0F;
			statsControl=0.5F;
			statsBoostDuration=4.0F;
			break;
		case 23:
			ballTexture = Resources.Load("BallTexture/ball_23") as Texture;
			statsSpeed=4.0F;
			statsControl=0.65F;
			statsBoostDuration=4.5F;
			break;
		case 24:
			ballTexture = Resources.Load("BallTexture/ball_24") as Texture;
			statsSpeed=4.0F;
			statsControl=0.8F;
			statsBoostDuration=5.0F;
			break;
		case 31:
			ballTexture = Resources.Load("BallTexture/ball_31") as Texture;
			statsSpeed=4.0F;
			statsControl=0.35F;
			statsBoostDuration=5.0F;
			break;
		case 32:
			ballTexture = Resources.Load("BallTexture/ball_32") as Texture;
			statsSpeed=4.0F;
			statsControl=0.5F;
			statsBoostDuration=5.5F;
			break;
		case 33:
			ballTexture = Resources.Load("BallTexture/ball_33") as Texture;
			statsSpeed=4.0F;
			statsControl=0.65F;
			statsBoostDuration=6.0F;
			break;
		case 41:
			ballTexture = Resources.Load("BallTexture/ball_41") as Texture;
			statsSpeed=3.0F;
			statsControl=0.1F;
			statsBoostDuration=4.0F;
			break;
		case 42:
			ballTexture = Resources.Load("BallTexture/ball_42") as Texture;
			statsSpeed=5.0F;
			statsControl=0.1F;
			statsBoostDuration=4.0F;
			break;
		}

	}

	public void SaveData()
	{
		// Coins go to plain PlayerPrefs, while scores and clear flags go to ObscuredPrefs with the
		// stage index as a key suffix, such as HighScore2.
		PlayerPrefs.SetInt("TotalCoin", totalCoin);
		for(int i=0;i<4;i++)
		{
			ObscuredPrefs.SetInt("HighScore"+i, highScore[i]);

			ObscuredPrefs.SetInt("TodayScore"+i, todayScore[i]);

			ObscuredPrefs.SetInt("StageClearFlag"+i, stageClearFlag[i]);
		}
		// Day and month are stored so LoadData can tell whether today's scores belong to the
		// current day.
		int day = DateTime.Now.Day;                     
		int month = DateTime.Now.Month;
		PlayerPrefs.SetInt("Day", day);
		PlayerPrefs.SetInt("Month", month);
	}

	public void LoadData()
	{
		totalCoin = PlayerPrefs.GetInt("TotalCoin");
		
		for(int i=0;i<4;i++)
		{
			highScore[i] = ObscuredPrefs.GetInt("HighScore"+i);

			todayScore[i] = ObscuredPrefs.GetInt("TodayScore"+i);

			stageClearFlag[i] = ObscuredPrefs.GetInt("StageClearFlag"+i);
		}
		
		int day = PlayerPrefs.GetInt("Day");                     
		int month = PlayerPrefs.GetInt("Month");
		int currDay = DateTime.Now.Day;                     
		int currMonth = DateTime.Now.Month;
		
		// Only day and month are compared; a missing key reads as 0, which never matches, so a
		// first launch also clears today's scores.
		if(day!=currDay || month!=currMonth)
		{
			for(int i=0;i<4;i++)
			{
				todayScore[i]=0;
			}
		}
	}


	/// <summary>
	/// Rebuilds running totals and the final score at once, then PrintData updates the labels. On a
	/// stage clear it adds a 10% bonus, updates the records and ends the game once.
	/// </summary>
	IEnumerator CallTotalScore()
	{

			
			// Each total is the sum of sumScore[0..i]: sums 9, 20 and 7 give totals 9, 29 and 36.
			int i=0;
			
			while(i<=frame)
			{
				totalScore[i]=0;
				int j=0;
				
				while(j<=i)
				{
					totalScore[i]+=sumScore[j];
					j++;
				}
				i++;
			}
		
		
		if(!gameObject.GetComponent<Console>().isStageClear){
			// Without a stage clear the final score is the last running total; with one it gets
			// 10% more, rounded down by integer division, so 187 becomes 205.
			finalScore=totalScore[frame];
		}else if(gameObject.GetComponent<Console>().isStageClear){
			// if stageClear, add score 10%			
			finalScore=totalScore[frame]+totalScore[frame]/10;
			if(highScore[playStage] < finalScore)
			{
				highScore[playStage]=finalScore;
				isHighScoreAchieved=true;
			}
			
			if(todayScore[playStage] < finalScore)
			{
				todayScore[playStage]=finalScore;
			}
			
			// The guard stops a second GameOverTrue when RefreshTotalScore runs again.
			if(!isGameOverTrueCalled)
			{
				isGameOverTrueCalled=true;
				gameObject.GetComponent<Console>().GameOverTrue(true);
			}
		}
		// PrintData runs before the first yield, so callers see the labels and finalScore updated
		// as soon as StartCoroutine returns.
		PrintData();
		yield return null;
		StopCoroutine(CallTotalScore());
	}

	/// <summary>
	/// Settles bonuses from the pins just recorded at index frame, then rebuilds the totals.
	/// </summary>
	void RefreshTotalScore(){
		RefreshSumScore();
		
		// On the extra ball, frame 9's pending marks and bonus are cleared; the extra ball's pins
		// count through sumScore[10] and appear on frame 9's total label.
		if(frame==10)
		{
			onSpare[9]=false;
			onStrike[9]=false;
			bonusScore[9]=0;
			StartCoroutine(CallTotalScore());
			return;
		}

		
		// A spare in the previous frame takes this frame's first ball as its bonus; a strike takes
		// both balls, and a strike two frames back takes 10 plus this first ball.
		if(!onStrike[frame])
		{
			if(frame-1>=0 && onSpare[frame-1])
			{
				bonusScore[frame-1]=foreScore[frame];
				onSpare[frame-1]=false;
			}
			else if(frame-1>=0 && onStrike[frame-1])
			{
				if(frame-2>=0 && onStrike[frame-2])
				{
					// With strikes in frames 3 and 4 and 3 pins now, frame 3's bonus becomes 10 +
					// 3 = 13.
					bonusScore[frame-2]=10+foreScore[frame];
					onStrike[frame-2]=false;
					bonusScore[frame-1]=foreScore[frame]+afterScore[frame];
					// The previous strike stays pending until round is 1, so its bonus is
					// rewritten on the next refresh.
					if(round==1)
					{
						onStrike[frame-1]=false;
					}
				}
				else
				{
					bonusScore[frame-1]=foreScore[frame]+afterScore[frame];
					if(round==1)
					{
						onStrike[frame-1]=false;
					}
				}
			}

			StartCoroutine(CallTotalScore());
			
		}
		else	// if it is strike
		{
			// at Frame 10, there could be double and triple strike
			if(frame==9 && onDoubleStrike)
			{
				// With two strikes in the last frame, a strike in frame 8 gets a bonus of 20.
				if(frame>=0 && onStrike[frame])
				{
					if(frame-1>=0 && onStrike[frame-1])
					{
						bonusScore[frame-1]=20;
						onStrike[frame-1]=false;
					}
				}

			}
			else if(frame==9 && !onDoubleStrike && round==1)
			{
				// When round is 1 and the last frame has no double strike, earlier frames are
				// settled as in the open-frame branch above.
				if(frame-1>=0 && onSpare[frame-1])
				{
					bonusScore[frame-1]=foreScore[frame];
					onSpare[frame-1]=false;
				}
				else if(frame-1>=0 && onStrike[frame-1])
				{
					if(frame-2>=0 && onStrike[frame-2])
					{
						bonusScore[frame-2]=10+foreScore[frame];
						onStrike[frame-2]=false;
						bonusScore[frame-1]=foreScore[frame]+afterScore[frame];
						if(round==1)
						{
							onStrike[frame-1]=false;
						}
					}
					else
					{
						bonusScore[frame-1]=foreScore[frame]+afterScore[frame];
						if(round==1)
						{
							onStrike[frame-1]=false;
						}
					}
				}
			}
			else
			{
				// Two strikes before this one complete a bonus of 20 for frame - 2; a single
				// previous strike stays pending for the next ball.
				if(frame-1>=0 && onStrike[frame-1])
				{
					if(frame-2>=0 && onStrike[frame-2])
					{
						bonusScore[frame-2]=20;
						onStrike[frame-2]=false;
					}
				}
				
				
				if(frame-1>=0 && onSpare[frame-1])
				{
					// A spare followed by a strike gains the full 10.
					bonusScore[frame-1]=10;
					onSpare[frame-1]=false;
				}
			}
			
			StartCoroutine(CallTotalScore());
		}
	}
	
	public void RefreshGainedCoin()
	{
		// Shows saved coins plus coins gained this run.
		coinLabel.GetComponent<UILabel>().text = GameUtils.Commify(gainedCoin + totalCoin);
	}

	
	void RefreshSumScore(){
		// Recomputes all 11 per-frame sums so that bonuses set in RefreshTotalScore are included.
		for(int i=0; i<10; i++)
		{
			sumScore[i]=foreScore[i]+afterScore[i]+bonusScore[i];
		}
		sumScore[10]=foreScore[10]+afterScore[10]+bonusScore[10];
	}

	public void PrintData (){
		// points to compare to high score
		if(highScore[playStage] < finalScore)
		{
			highScore[playStage]=finalScore;
			isHighScoreAchieved=true;
		}
		
		if(todayScore[playStage] < finalScore)
		{
			todayScore[playStage]=finalScore;
		}
		// Label text doubles as state: the open-frame branch never overwrites an existing / or X
		// with a number.
		for(int i=0;i<10;i++)
		{
			if(onSpare[i])
			{
				afterLabel[i].GetComponent<UILabel>().text="/";
			}
			else if(onStrike[i])
			{
				foreLabel[i].GetComponent<UILabel>().text="X";
				
				// Only the last frame shows a second mark: X for a double strike, otherwise the
				// second ball's pins.
				if(i==9)
				{
					if(onDoubleStrike)
					{
						afterLabel[i].GetComponent<UILabel>().text="X";
					}
					else
					{
						afterLabel[i].GetComponent<UILabel>().text=""+afterScore[i];
					}
				}
			}
			else
			{
				//if it is not spare 
				if(afterLabel[i].GetComponent<UILabel>().text!="/")
				{
					if(foreLabel[i].GetComponent<UILabel>().text!="X")
					{
						afterLabel[i].GetComponent<UILabel>().text=""+afterScore[i];
					}
					else
					{
						if(i!=9)
						{
							// After a strike, the second box of frames 0 to 8 is left blank.
							afterLabel[i].GetComponent<UILabel>().text=" ";
						}
					}
				}
				
				if(foreLabel[i].GetComponent<UILabel>().text!="X")
				{
					foreLabel[i].GetComponent<UILabel>().text=""+foreScore[i];
				}
			}
			sumScore[i]=foreScore[i]+afterScore[i]+bonusScore[i];
			
			
			// A frame's total stays blank while its own strike or spare bonus, or the previous
			// frame's strike, is still pending.
			if(onStrike[i]==true)
			{
				totalLabel[i].GetComponent<UILabel>().text=" ";
			}
			else if(onSpare[i]==true)
			{
				totalLabel[i].GetComponent<UILabel>().text=" ";
			}
			else if((i-1)>=0 && onStrike[i-1]==true)
			{
				totalLabel[i].GetComponent<UILabel>().text=" ";
			}
			else
			{
				totalLabel[i].GetComponent<UILabel>().text=""+totalScore[i];
				if(frame==10)
				{
					// On the extra ball, frame 9's total includes it: 190 plus 10 shows 200.
					totalLabel[9].GetComponent<UILabel>().text=""+(totalScore[9]+foreScore[10]);
				}
			}
			
			
			// Zeros are drawn as a blank, so a gutter ball and a total of 0 both appear empty.
			if(foreLabel[i].GetComponent<UILabel>().text=="0")
			{
				foreLabel[i].GetComponent<UILabel>().text=" ";
			}
			if(afterLabel[i].GetComponent<UILabel>().text=="0")
			{
				afterLabel[i].GetComponent<UILabel>().text=" ";
			}
			if(totalLabel[i].GetComponent<UILabel>().text=="0")
			{
				totalLabel[i].GetComponent<UILabel>().text=" ";
			}
		}
		sumScore[10]=foreScore[10]+afterScore[10]+bonusScore[10];
		if(onSpare[10])
		{
			foreLabel[10].GetComponent<UILabel>().text="/";
		}
		else if(onStrike[10])
		{
			foreLabel[10].GetComponent<UILabel>().text="X";
		}
		else
		{
			foreLabel[10].GetComponent<UILabel>().text=""+foreScore[10];
		}
		
		
		if(foreLabel[10].GetComponent<UILabel>().text=="0")
		{
			foreLabel[10].GetComponent<UILabel>().text=" ";
		}
	}


	/// <summary>
	/// Hides all three multiplier indicators; Console calls this when the run ends.
	/// </summary>
	public void TurnOffAllMultiplyCoinObj(){

		coinMultipleTextObj.SetActive(false);

		coinMultipleAdsTextObj.SetActive(false);
		coinMultipleTimeTextObj.SetActive(false);


	}

	/// <summary>
	/// Stores the stage that Start reads back from ObscuredPrefs.
	/// </summary>
	public void SavePlayerStage(int stage){

		playStage = stage;
		ObscuredPrefs.SetInt("PlayStage", playStage);

	}

}
