/*
 * Keeps the stage select's per-stage scores and clear flags for four stages, the shop button
 * states, the ball choice and the coin total. Start loads them from player prefs, and
 * SaveDataInStageSelect writes them back. Scores and flags go through ObscuredPrefs, everything
 * else through PlayerPrefs. The stored day and month let a later load clear todayScore once the
 * date changes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DataManagerInStageSelect : MonoBehaviour {
	public int[] highScore;
	public int[] todayScore;
	public int[] stageClearFlag;
	public int[] shopBtnsState;

	public int equippedIndex;
	public int selectedIndex;
	public int playBallType;
	public int totalCoin;
	
	// Use this for initialization
	void Start () {
		highScore = new int[4];
		todayScore = new int[4];
		stageClearFlag = new int[4];
		// The save and load loops assume exactly 4 stages and 50 shop slots, and the arrays must
		// exist before LoadDataInStageSelect writes into them.
		shopBtnsState = new int[50];
	
		LoadDataInStageSelect();
		
		// A missing key reads as 0, so on first launch the just-loaded shop states and indices are
		// replaced by defaults and FirstShop is set to 1.
		if(PlayerPrefs.GetInt("FirstShop") == 0)
		{
			InitShopBtnsState();
			selectedIndex = playBallType = equippedIndex = 0;
			PlayerPrefs.SetInt("EquippedIndex",equippedIndex);
			PlayerPrefs.SetInt("PlayBallType",playBallType);
			PlayerPrefs.SetInt("FirstShop",1);
		}
	}
	
	public void InitShopBtnsState()
	{
		shopBtnsState[0] = 2;
		// Index 1 is 1 in the free version and 2 otherwise; any slot not listed here keeps its
		// current value.
		if(StaticSet.versionType == VERSION_TYPE.FREE_VERSION)
		{
			shopBtnsState[1] = 1;
		}
		else
		{
			shopBtnsState[1] = 2;
		}
		shopBtnsState[2] = 1;
		shopBtnsState[11] = 1;
		shopBtnsState[12] = 1;
		shopBtnsState[13] = 1;
		shopBtnsState[14] = 1;
		shopBtnsState[21] = 1;
		shopBtnsState[22] = 1;
		shopBtnsState[23] = 1;
		shopBtnsState[24] = 1;
		shopBtnsState[31] = 1;
		shopBtnsState[32] = 1;
		shopBtnsState[33] = 1;
		shopBtnsState[41] = 1;
		shopBtnsState[42] = 1;
		SaveShopBtnsState();
	}
	public void SaveShopBtnsState()
	{
		for(int i=0;i<50;i++)
			PlayerPrefs.SetInt("ShopBtnsState"+i,shopBtnsState[i]);
	}
	public void LoadShopBtnsState()
	{
		for(int i=0;i<50;i++)
			shopBtnsState[i] = PlayerPrefs.GetInt("ShopBtnsState"+i);
	}
	public void SaveDataInStageSelect()
	{
		for(int i=0;i<4;i++)
		{
			ObscuredPrefs.SetInt("HighScore"+i,highScore[i]);
			ObscuredPrefs.SetInt("TodayScore"+i,todayScore[i]);
			ObscuredPrefs.SetInt("StageClearFlag"+i,stageClearFlag[i]);
		}	
		//save Day and Month
		int tmpDay = System.DateTime.Now.Day;
		int tmpMonth = System.DateTime.Now.Month;
		PlayerPrefs.SetInt("Day",tmpDay);
		PlayerPrefs.SetInt("Month",tmpMonth);
		
		SaveShopBtnsState();
		PlayerPrefs.SetInt("EquippedIndex",equippedIndex);
		PlayerPrefs.SetInt("PlayBallType",playBallType);
		PlayerPrefs.SetInt("TotalCoin",totalCoin);
	}
	public void LoadDataInStageSelect()
	{
		for(int i=0;i<4;i++)
		{
			highScore[i] = ObscuredPrefs.GetInt("HighScore"+i);
			todayScore[i] = ObscuredPrefs.GetInt("TodayScore"+i);
			stageClearFlag[i] = ObscuredPrefs.GetInt("StageClearFlag"+i);
		}
		
		//Day and Month
		int fileDay = PlayerPrefs.GetInt("Day");
		int fileMonth = PlayerPrefs.GetInt("Month");
		int currDay = System.DateTime.Now.Day;
		int currMonth = System.DateTime.Now.Month;
		{
			// Example: saved on 5 March and loaded on 6 March, so all four todayScore entries
			// become 0. A date that was never saved reads as 0/0, which never matches a real date.
			if(fileDay != currDay || fileMonth != currMonth)
			{
				for(int i=0;i<4;i++)
					todayScore[i] = 0;
			}
		}
		
		LoadShopBtnsState();
		selectedIndex = equippedIndex = PlayerPrefs.GetInt("EquippedIndex");
		playBallType = PlayerPrefs.GetInt("PlayBallType");
		totalCoin = PlayerPrefs.GetInt("TotalCoin");
	}
}
