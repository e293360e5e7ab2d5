/*
 * Static wrapper that reports scores and achievements to Google Play Games through Unity's Social
 * API. Init activates the Play Games platform and starts sign-in. The Login_ methods sign in first
 * when needed and, on success, report data and open the leaderboard or achievements UI; the Only
 * methods do nothing unless the player is already signed in. All values come from ObscuredPrefs:
 * the current stage under "PlayStage", per-stage high scores under "HighScore"+stage and clear
 * flags under "StageClearFlag"+stage.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

public static class GameServiceManager
{
    static Action<bool> m_ProcessAuth;
	static Action<bool> m_UpdateLeaderboardsAchievementsDisplay;
	static Action<bool> m_UpdateAppStateDisplay;
	static Action<bool> m_UpdateEventsDisplay;
	static Action<bool> m_UpdateQuestDisplay;
	static Action<bool> m_UpdateGameStateDisplay;
	static Action<bool> m_UpdateProfileDisplay;
	static Action<bool> m_UpdateInvite;
	static Action<bool> m_UpdateFriends;
	static Action<bool> m_UpdateSnapshot;
	static Action<bool> m_UpdateSavedGame;
	static Action<bool> m_OnSaveGameChanged;
	static Action<bool> m_OnAllForegroundTests;
	static Action<bool> m_OnAllBackgroundTests;

    public static void Init()
    {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .Build();

        // Initialized the Google Play Games platform with the configuration.
        PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

		// Check status of authentication
		if(!CheckLogin())
		{
			// The sign-in result is not used here; later calls check
			// Social.localUser.authenticated again.
			Social.localUser.Authenticate((bool success) => {
			});
		}
	}

	public static bool CheckLogin()
	{
		if(Social.localUser.authenticated)
		{
			return true;
		}

		return false;
	}

	public static void Login_Report_Show()
	{
		if(!CheckLogin())
		{
			// Reporting waits for a successful sign-in, so a failed or cancelled sign-in reports
			// nothing.
			Social.localUser.Authenticate((bool success) => {
				if (success){
					ReportScore();
				}
			});
		}else if(CheckLogin()){
			ReportScore();
		}
	}

	private static string GetLeaderBoardId()
	{
		string leaderBoardId = "LEADERBOARD_ID_STAGE_1";

		// Stages other than 1 to 3 fall back to the stage 1 leaderboard; for example, PlayStage 4
		// yields LEADERBOARD_ID_STAGE_1.
		int stage = ObscuredPrefs.GetInt("PlayStage", 1);
		switch(stage)
		{
		case 1 :
			leaderBoardId = "LEADERBOARD_ID_STAGE_1";
			break;
		case 2 :
			leaderBoardId = "LEADERBOARD_ID_STAGE_2";
			break;
		case 3 :
			leaderBoardId = "LEADERBOARD_ID_STAGE_3";
			break;
		}

		return leaderBoardId;
	}

	private static string GetAchievementId()
	{
		string achievementId = "ACHIEVEMENT_ID_STAGE_CLEAR_0";

		// With no saved stage, the default 1 selects STAGE_CLEAR_1; a stage outside 0 to 3 falls
		// back to STAGE_CLEAR_0.
		int stage = ObscuredPrefs.GetInt("PlayStage", 1);
		switch(stage)
		{
		case 0 :
			achievementId = "ACHIEVEMENT_ID_STAGE_CLEAR_0";
			break;
		case 1 :
			achievementId = "ACHIEVEMENT_ID_STAGE_CLEAR_1";
			break;
		case 2 :
			achievementId = "ACHIEVEMENT_ID_STAGE_CLEAR_2";
			break;
		case 3 :
			achievementId = "ACHIEVEMENT_ID_STAGE_CLEAR_3";
			break;
		}

		return achievementId;
	}


	public static void ReportScoreOnly()
	{
		if(!CheckLogin())
		{
			return;
		}
		int stage = ObscuredPrefs.GetInt("PlayStage", 1);
		int highscore = ObscuredPrefs.GetInt("HighScore"+stage);
		// Widened to long because Social.ReportScore takes a long score.
		long score = highscore;

		Social.ReportScore (score, GetLeaderBoardId(),(bool success) => {
		} 
		);
	}

	public static void ReportScore()
	{
		//login되있을때
		for(int i=1; i<=3; i++)
		{
			int highscore = ObscuredPrefs.GetInt("HighScore"+i);
			long score = highscore;

			switch (i)
			{
			case 1 :
				// Only the stage 1 callback opens the leaderboard UI, and it does so whether or
				// not that report succeeded, without waiting for the stage 2 and 3 reports.
				Social.ReportScore (score, "LEADERBOARD_ID_STAGE_1",(bool success) => {
					ShowLeaderBoard();
				} 
				);
				break;
			case 2 :
				Social.ReportScore (score, "LEADERBOARD_ID_STAGE_2",(bool success) => {
				} 
				);
				break;
			case 3 :
				Social.ReportScore (score, "LEADERBOARD_ID_STAGE_3",(bool success) => {
				} 
				);
				break;
			}
		}
	}
		


	public static void ShowLeaderBoard()
	{
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	public static void Login_ReportAchieve_Show()
	{
		if(!CheckLogin())
		{
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					ReportAchievements();
				}
			});
		}else if(CheckLogin()){
			ReportAchievements();
		}
	}


		
	public static void reportAchievementsOnly()
	{
		if(!CheckLogin())
		{
			return;
		}
		int stage = ObscuredPrefs.GetInt("PlayStage", 1);
		int highscore = ObscuredPrefs.GetInt("HighScore"+stage);
		long score = highscore;
		int stageClear = ObscuredPrefs.GetInt("StageClearFlag"+stage);
		// Progress 100 marks the achievement fully unlocked; only the current stage's score and
		// clear flag are checked.
		if(score >= 300)
		{
			Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_300", 100.0f, (bool success) => {
			});
		}
		//업적GPGS등록
		//StageClear
		if(stageClear == 1)
		{
			Social.ReportProgress (GetAchievementId(), 100.0f, (bool success) => {
			}
			);
		}
	}



	//GPGS 성취도기록
	public static void ReportAchievements()
	{
		//login되있을떼
		//score꺼로 업적달성
		bool isScoreOk = false;
		// A single stage 1 to 3 high score of at least 300 unlocks the score achievement, which is
		// reported once however many stages qualify.
		for(int i=1; i<4; i++)
		{
			int highscore = ObscuredPrefs.GetInt("HighScore"+i);
			if (highscore >= 300)
			{
				isScoreOk = true;
			}
		}
		//HighScore에 값 있는거 확인함!

		//HighScore있는거에 따라서 
		if(isScoreOk)
		{
			Social.ReportProgress ("ACHIEVEMENT_ID_SCORE_300", 100.0f, (bool success) => {
			});
		}

		//업적GPGS등록

		//StageClear
		for(int i=0; i<4; i++)
		{
			// Clear flags are read for stages 0 to 3, and only a value of exactly 1 unlocks that
			// stage's achievement.
			int stageClear = ObscuredPrefs.GetInt("StageClearFlag"+i);
			if(stageClear == 1)
			{
				switch (i)
				{
				case 0 :
					Social.ReportProgress ("ACHIEVEMENT_ID_STAGE_CLEAR_0", 100.0f, (bool success) => {
					} 
					);
					break;
				case 1 :
					Social.ReportProgress ("ACHIEVEMENT_ID_STAGE_CLEAR_1", 100.0f, (bool success) => {
					} 
					);
					break;
				case 2 :
					Social.ReportProgress ("ACHIEVEMENT_ID_STAGE_CLEAR_2", 100.0f, (bool success) => {
					} 
					);
					break;
				case 3 :
					Social.ReportProgress ("ACHIEVEMENT_ID_STAGE_CLEAR_3", 100.0f, (bool success) => {
					} 
					);
					break;
				}
			}
		}

		// The achievements UI opens right after the asynchronous reports are sent, without waiting
		// for their callbacks.
		Social.ShowAchievementsUI();
	}
}
