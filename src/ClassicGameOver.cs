using UnityEngine;
using System.Collections;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;

public class ClassicGameOver : MonoBehaviour
{
	float buttonEffectTime = 0.20f;	

	int bestScore, seconds, successCount,showGameOverPopUp,showCB;
	int popup_showed;
	
	bool allowTouch = true;
	bool popUpShown;
	
	TextMesh txtScoreValue, txtBestScoreValue;

	Ray ray;
	RaycastHit hit;

	bool isGoogleLogin = false;
	
	GameObject gameMode, scorePanel, leaderBoardAnimation, character;
	Transform leaderboardDataObject;
	bool isTodaydata = false, isWeeklydata = false, isOverAllData = false;
	int Last_Tap_Content_Id = 0;
	bool isLeaderboardDataLoaded = false;
	
	void OnEnable()
	{
       		Constants.isGamePlayMode = false;

        showGameOverPopUp = PlayerPrefs.GetInt("GameOverPopup", 0);
		showCB = PlayerPrefs.GetInt("GameOver_CB", 0);

		
		if (Constants.GAMEMODETYPE == 1)
		{
			gameMode = GameObject.Find("Guillitone").transform.FindChild("GamePlay").gameObject;
		}
		else if (Constants.GAMEMODETYPE == 2)
		{
			gameMode = GameObject.Find("SawMode").transform.FindChild("GamePlay").gameObject;
		}
		else if (Constants.GAMEMODETYPE == 3)
		{
			gameMode = GameObject.Find("WrecklessMode").transform.FindChild("GamePlay").gameObject;
		}
        else if (Constants.GAMEMODETYPE == 4)
        {
            gameMode = GameObject.Find("SurvivalMode").transform.FindChild("GamePlay").gameObject;
        }
        else if (Constants.GAMEMODETYPE == 5)
        {
            gameMode = GameObject.Find("RapidFireMode").transform.FindChild("GamePlay").gameObject;
        }
        else if (Constants.GAMEMODETYPE == 6)
        {
            gameMode = GameObject.Find("TransFormerMode").transform.FindChild("GamePlay").gameObject;
        }
        else if (Constants.GAMEMODETYPE == 7)
        {
            gameMode = GameObject.Find("BeAKillerMode").transform.FindChild("GamePlay").gameObject;
        }

		Gesture.onTouchDownE += touchDown;
		Gesture.onMouse1E += touchDown;

		GPGManager.submitScoreSucceededEvent += HandlesubmitScoreSucceededEvent;
		GPGManager.submitScoreFailedEvent+= HandlesubmitScoreFailedEvent; 



		if (Constants.SCORE_MULTIPLIER == 2)
		{
			Transform tempObj = transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel");
			tempObj.FindChild("02_UnlockMore").gameObject.SetActive(false);
			tempObj.FindChild("01_try_Again").localPosition = new Vector3(1.15f, tempObj.FindChild("01_try_Again").localPosition.y, tempObj.FindChild("01_try_Again").localPosition.z);
			tempObj.FindChild("00_Menu").localPosition = new Vector3(-1.15f, tempObj.FindChild("00_Menu").localPosition.y, tempObj.FindChild("00_Menu").localPosition.z);

			
		}

		GameObject BannerAdObject = GameObject.Find("BannerAd");
		leaderboardDataObject = transform.FindChild("01_AnimateLeaderBoard/01_fbLeaderBoard");
		if (BannerAdObject != null)
		{
			BannerAdObject.transform.position = new Vector3(BannerAdObject.transform.position.x, BannerAdObject.transform.position.y, -2.0f);
		}
			
	}
	
	void HandlesubmitScoreFailedEvent (string arg1, string arg2)
	{
	}
	
	void HandlesubmitScoreSucceededEvent (string arg1, Dictionary<string, object> arg2)
	{
	}
	
	void OnDisable()
	{
		Gesture.onTouchDownE -= touchDown;
		Gesture.onMouse1E -= touchDown;

		GPGManager.submitScoreSucceededEvent -= HandlesubmitScoreSucceededEvent;
		GPGManager.submitScoreFailedEvent -= HandlesubmitScoreFailedEvent;


        GameObject BannerAdObject = GameObject.Find("BannerAd");
        if (BannerAdObject != null)
        {
            BannerAdObject.transform.position = new Vector3(BannerAdObject.transform.position.x, BannerAdObject.transform.position.y, -0.1f);
        }

		
	}
	
	void Start()
	{
		txtScoreValue = transform.GetChild(1).GetChild(0).GetChild(1).gameObject.GetComponent<TextMesh>();
		txtBestScoreValue = transform.GetChild(1).GetChild(0).GetChild(3).gameObject.GetComponent<TextMesh>();

		transform.FindChild("01_AnimateLeaderBoard").FindChild("03_fbNotLogin").gameObject.SetActive(false);
		
		if (Constants.GAMEMODETYPE == 1)
		{
			txtBestScoreValue.text = gameMode.GetComponent<Guillitone>().bestScore.ToString();
			txtScoreValue.text = gameMode.GetComponent<Guillitone>().score.ToString();
			bestScore = gameMode.GetComponent<Guillitone>().bestScore;
			successCount = gameMode.GetComponent<Guillitone>().successCount;
			if (Gamedata_Manager.mlist_modeDetails != null) {

				if (Gamedata_Manager.mlist_modeDetails [1].status <= 0) {
					if (bestScore >= Constants.unlockSawModeScore) {
						GameController.instance.UICamera.GetComponent<Gamedata_Manager> ().unlock_sawMode ("Score");
					}
				}

				if (Gamedata_Manager.mlist_modeDetails[2].status <= 0)
				{
					if (bestScore >= Constants.unlockWrecklessModeScore)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
					}
				}
				
			
			}
		}
		else if (Constants.GAMEMODETYPE == 2)
		{
			txtBestScoreValue.text = gameMode.GetComponent<SawMode>().bestScore.ToString();
			txtScoreValue.text = gameMode.GetComponent<SawMode>().score.ToString();
			bestScore = gameMode.GetComponent<SawMode>().bestScore;
			successCount = gameMode.GetComponent<SawMode>().successCount;
			if (Gamedata_Manager.mlist_modeDetails != null)
			{
				if (Gamedata_Manager.mlist_modeDetails[2].status <= 0)
				{
					if (bestScore >= Constants.unlockWrecklessModeScore)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_other_mode("Score");
					}
				}
			}
			
		}
		else if (Constants.GAMEMODETYPE == 3)
		{
			txtBestScoreValue.text = gameMode.GetComponent<wrecklessMode>().bestScore.ToString();
			txtScoreValue.text = gameMode.GetComponent<wrecklessMode>().score.ToString();
			successCount = gameMode.GetComponent<wrecklessMode>().successCount;
			bestScore = gameMode.GetComponent<wrecklessMode>().bestScore;
			seconds = gameMode.GetComponent<wrecklessMode>().seconds;

			if (Gamedata_Manager.mlist_modeDetails != null)
			{
				if (Gamedata_Manager.mlist_modeDetails[3].status <= 0)
				{
					if (bestScore >= Constants.unlockFingooMode)
					{
						GameController.instance.UICamera.GetComponent<Gamedata_Manager>().unlock_fingoo_mode("Score");
					}
				}
			}
			
		}
        else if (Constants.GAMEMODETYPE == 4)
        {
            txtBestScoreValue.text = gameMode.GetComponent<SurvivalMode>().bestScore.ToString();
            txtScoreValue.text = gameMode.GetComponent<SurvivalMode>().score.ToString();
            successCount = gameMode.GetComponent<SurvivalMode>().successCount;
            bestScore = gameMode.GetComponent<SurvivalMode>().bestScore;
            seconds = gameMode.GetComponent<SurvivalMode>().seconds;

        }
        
        else if (Constants.GAMEMODETYPE == 5)
        {
            txtBestScoreValue.text = gameMode.GetComponent<RapidFireMode>().bestScore.ToString();
            txtScoreValue.text = gameMode.GetComponent<RapidFireMode>().score.ToString();
            successCount = gameMode.GetComponent<RapidFireMode>().successCount;
            bestScore = gameMode.GetComponent<RapidFireMode>().bestScore;
            seconds = gameMode.GetComponent<RapidFireMode>().seconds;
        }
        else if (Constants.GAMEMODETYPE == 6)
        {
            txtBestScoreValue.text = gameMode.GetComponent<TransformerMode>().bestScore.ToString();
            txtScoreValue.text = gameMode.GetComponent<TransformerMode>().score.ToString();
            successCount = gameMode.GetComponent<TransformerMode>().successCount;
            bestScore = gameMode.GetComponent<TransformerMode>().bestScore;
            seconds = gameMode.GetComponent<TransformerMode>().seconds;
         }
        else if (Constants.GAMEMODETYPE == 7)
        {
            txtBestScoreValue.text = gameMode.GetComponent<BeaKillerMode>().bestScore.ToString();
            txtScoreValue.text = gameMode.GetComponent<BeaKillerMode>().score.ToString();
			successCount = gameMode.GetComponent<BeaKillerMode>().successCount;
            bestScore = gameMode.GetComponent<BeaKillerMode>().bestScore;
            seconds = gameMode.GetComponent<BeaKillerMode>().seconds;
        }


	    showCB++;
		PlayerPrefs.SetInt("GameOver_CB",showCB);
        if(PlayerPrefs.GetInt("AnyInAppDone",0) == 0 && popup_showed == 0)
        {
            	if (Constants.showRateUs && PlayerPrefs.GetInt("rateus_done",0) == 0) {
				if (showCB == 2 || showCB == 7 || showCB == 23 || showCB == 40) {
					popup_showed =1;
					GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/mode_selection/rate_us"));
				}
			}

            if(popup_showed == 0)
            {
                gameOverAds();
            }

			Constants.showRateUs = true;
        }

        if(PlayerPrefs.GetInt("AnyInAppDone",0) == 0 && popup_showed == 0)
        {
            int show_ads = PlayerPrefs.GetInt("ShowAds",0);
            show_ads++;
            PlayerPrefs.SetInt("ShowAds",show_ads);
            if (show_ads >= 4 && show_ads < 7 && successCount >= 3 && popup_showed == 0 && PlayerPrefs.GetInt("AdShown",0) == 0) {
				PlayerPrefs.SetInt("AdShown",1);
                Invoke("showGameOverAd",0.20f);

            }
            
                if (show_ads == 8)
                {
					if (PlayerPrefs.GetInt("AdShown",0) == 0)
					{
						Invoke("showGameOverAd",0.20f);
					}
					PlayerPrefs.SetInt("ShowAds",0);
					PlayerPrefs.SetInt("AdShown",0);
                }         
        }

		setLeaderBoardScore();
		
		
		leaderBoardAnimation = transform.GetChild(1).gameObject;
		character = transform.GetChild(1).GetChild(2).gameObject;
		scorePanel = transform.GetChild(1).GetChild(0).gameObject;
		iTween.MoveTo(leaderBoardAnimation, iTween.Hash("y", 2.63f, "time", 1, "easeType", iTween.EaseType.linear,"onComplete","characterAnimation","onCompleteTarget",gameObject));
		
		

        UpdateValuesToDatabase();

		if (!PlayGameServices.isSignedIn())
		{
			
			transform.FindChild("01_AnimateLeaderBoard").FindChild("03_fbNotLogin").gameObject.SetActive(true);			
		}
		else
		{
			StartCoroutine("Display_FBContainer");
			

		}

        GameController.instance.UpdateGameCurrencyFromConstans();

        Resources.UnloadUnusedAssets();
        System.GC.Collect(0);


    }


    void gameOverAds()
    {
        int old_best_score = Gamedata_Manager.mlist_modeDetails[Constants.GAMEMODETYPE -1].best;

        StartCoroutine(gameOver_Ad(old_best_score));
    }

    void showGameOverAd()
    {
            Constants.showInterstitialAd();
    }

    void ShowAdOnHighScore(int old_best_score)
    {
       
        int store_value = 0;
        switch (Constants.GAMEMODETYPE)
        {
            case 1:
                if (old_best_score < PlayerPrefs.GetInt("classicBestScore", 0))
                {
                    PlayerPrefs.SetInt("Guillitone", (PlayerPrefs.GetInt("Guillitone", 0) + 1));
                }

                if (PlayerPrefs.GetInt("Guillitone", 0) == 2)
                {
                    PlayerPrefs.SetInt("Guillitone", (PlayerPrefs.GetInt("Guillitone", 0) + 1));

                }
                break;
            case 2:
                if (old_best_score < PlayerPrefs.GetInt("SawBestScore", 0))
                {
                    PlayerPrefs.SetInt("Saw", (PlayerPrefs.GetInt("Saw", 0) + 1));
                }

                if (PlayerPrefs.GetInt("Saw", 0) == 2)
                {
                    PlayerPrefs.SetInt("Saw", (PlayerPrefs.GetInt("Saw", 0) + 1));

                }
                break;
            case 3:
                if (old_best_score < PlayerPrefs.GetInt("WrecklessBestScore", 0))
                {
                    PlayerPrefs.SetInt("Wreckless", (PlayerPrefs.GetInt("Wreckless", 0) + 1));
                }

                if (PlayerPrefs.GetInt("Wreckless", 0) == 2)
                {
                    PlayerPrefs.SetInt("Wreckless", (PlayerPrefs.GetInt("Wreckless", 0) + 1));

                }
                break;

            case 4:
                if (old_best_score < PlayerPrefs.GetInt("SurvivalBestScore", 0))
                {
                    PlayerPrefs.SetInt("Survival", (PlayerPrefs.GetInt("Survival", 0) + 1));
                }

                if (PlayerPrefs.GetInt("Survival", 0) == 2)
                {
                    PlayerPrefs.SetInt("Survival", (PlayerPrefs.GetInt("Survival", 0) + 1));

                }
                break;

            case 5:
                if (old_best_score < PlayerPrefs.GetInt("RapidFireBestScore", 0))
                {
                    PlayerPrefs.SetInt("RapidFire", (PlayerPrefs.GetInt("RapidFire", 0) + 1));
                }

                if (PlayerPrefs.GetInt("RapidFire", 0) == 2)
                {
                    PlayerPrefs.SetInt("RapidFire", (PlayerPrefs.GetInt("RapidFire", 0) + 1));

                }
                break;

            case 6:
                if (old_best_score < PlayerPrefs.GetInt("TransformerBestScore", 0))
                {
                    PlayerPrefs.SetInt("Transformer", (PlayerPrefs.GetInt("Transformer", 0) + 1));
                }
                if (PlayerPrefs.GetInt("Transformer", 0) == 2)
                {
                    PlayerPrefs.SetInt("Transformer", (PlayerPrefs.GetInt("Transformer", 0) + 1));

                }
                break;

            case 7:
                if (old_best_score < PlayerPrefs.GetInt("BeAKillerBestScore", 0))
                {
                    PlayerPrefs.SetInt("BeAKiller", (PlayerPrefs.GetInt("BeAKiller", 0) + 1));
                }

                if (PlayerPrefs.GetInt("BeAKiller", 0) == 2)
                {
                    PlayerPrefs.SetInt("BeAKiller", (PlayerPrefs.GetInt("BeAKiller", 0) + 1));

                }
                break;
        }



    }

    IEnumerator gameOver_Ad(int old_best_score)
    {
        transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel").FindChild("01_try_Again").collider.enabled = false;
        transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel").FindChild("00_Menu").collider.enabled = false;
        yield return new WaitForSeconds(1.0f);
        ShowAdOnHighScore(old_best_score);
        transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel").FindChild("01_try_Again").collider.enabled = true;
        transform.FindChild("01_AnimateLeaderBoard").FindChild("04_Bottom_Panel").FindChild("00_Menu").collider.enabled = true;
    }
    
    
    void setLeaderBoardScore()
    {
        if (Constants.MarketPlace == "google")
        {
			if (PlayGameServices.isSignedIn())
            {
                if (Constants.GAMEMODETYPE == 1)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_1", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 2)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_2", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 3)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_3", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 4)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_4", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 5)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_5", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 6)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_6", bestScore);
                }
                else if (Constants.GAMEMODETYPE == 7)
                {
                    PlayGameServices.submitScore("LEADERBOARD_ID_MODE_7", bestScore);
                }
            }
        }
        total_score_slab();
		mode_Score();
    }

	void mode_Score()
	{
		string mode_name = string.Empty;
		if (Constants.GAMEMODETYPE == 1)
		{
			mode_name = "2_Guillotine Mode";
		}
		else if (Constants.GAMEMODETYPE == 2)
		{
			mode_name = "3_Saw Mode";
		}
		else if (Constants.GAMEMODETYPE == 3)
		{
			mode_name = "4_Wreckless Mode";
		}
		else if (Constants.GAMEMODETYPE == 4)
		{
			mode_name = "5_Survival Mode";
		}
		else if (Constants.GAMEMODETYPE == 5)
		{
			mode_name = "6_Rapid Fire";
		}
		else if (Constants.GAMEMODETYPE == 6)
		{
			mode_name = "7_Transformer Mode";
		}
		else if (Constants.GAMEMODETYPE == 7)
		{
			mode_name = "8_Be A Kill Mode";
		}
		
		string slab = string.Empty;
		
		if (bestScore > 100000)
		{
			slab = "1,00,001 & Above";
		}
        else if (bestScore > 50000)
        {
			slab = "50,001-1,00,000";
		}
		else if (bestScore > 40000)
		{
			slab = "40,001-50,000";
		}
		else if (bestScore > 35000)
		{
			slab = "35,001-40,000";
		}
		else if (bestScore > 30000)
		{
			slab = "30,001-35,000";
		}
		else if (bestScore > 25000)
		{
			slab = "25,001-30,000";
		}
		else if (bestScore > 20000)
		{
			slab = "20,001-25,000";
		}
		else if (bestScore > 15000)
		{
			slab = "15,001-20,000";
		}
		else if (bestScore > 10000)
		{
			slab = "10,001-15,000";
		}
		else if (bestScore > 5000)
		{
			slab = "5,001-10,000";
		}
		else if (bestScore > 3000)
		{
			slab = "3,001-5,000";
		}
		else if (bestScore > 2000)
		{
			slab = "2,001-3,000";
		}
		else if (bestScore > 1500)
		{
			slab = "1,501-2,000";
		}
		else if (bestScore > 1000)
		{
			slab = "1,001-1,500";
		}
		else if (bestScore > 500)
		{
			slab = "501-1,000";
		}
		else if (bestScore > 250)
		{
			slab = "251-500";
		}
		else
		{
			slab = "0-250";
		}

		if (bestScore != 0 && slab != string.Empty && mode_name != string.Empty) {
			GameController.logFlurryEvent ("Score", "" + mode_name + "", "" + slab + "");
		}

	}

	void total_score_slab()
	{
		string query = "SELECT SUM(best_Score) FROM mode_manager";
		Mono.Data.Sqlite.SqliteDataReader read = Gamedata_Manager.ExecuteDataQuery(query);

		int total_score = 0;
		while (read.Read()) {
			total_score = read.GetInt32 (0);
		}
		read.Close();


		string slab = string.Empty;
		
		if (total_score > 500000)
		{
			slab = "5,00,000 & Above";
		}
		else if (total_score > 300000)
		{
			slab = "3,00,000-5,00,000";
		}
		else if (total_score > 200000)
		{
			slab = "2,00,000-3,00,000";
		}
		else if (total_score > 100000)
		{
			slab = "1,00,000-2,00,000";
		}
		else if (total_score > 50000)
		{
			slab = "50,000-1,00,000";
		}
		else if (total_score > 40000)
		{
			slab = "40,000-50,000";
		}
		else if (total_score > 30000)
		{
			slab = "30,000-40,000";
		}
		else if (total_score > 25000)
		{
			slab = "25,000-30,000";
		}
		else
		{
			slab = "Less Than 25,000";
		}

		if (total_score != 0 && slab != string.Empty) {
			GameController.logFlurryEvent ("Score", "1_Total_Score", "" + slab + "");
		}


	}

    void characterAnimation()
    {
        GameObject fingers = null;
        switch (Constants.GAMEMODETYPE)
        {
            
            case 1:
                if (gameMode.GetComponent<Guillitone>().gameOverFingerCut == 1)
                {
                    fingers = character.transform.GetChild(0).gameObject;
                    fingers.GetComponent<tk2dSprite>().spriteId = fingers.GetComponent<tk2dSprite>().GetSpriteIdByName("finger_cut");
                }
                else
                {
                    fingers = character.transform.GetChild(1).gameObject;
                    fingers.SetActive(false);
                }
                character.transform.GetChild(1).gameObject.SetActive(false);
                gameMode.GetComponent<Guillitone>().gameOverFingerCut = 0;
                break;
            case 2:
                if (gameMode.GetComponent<SawMode>().gameOverFingerCut == 1) {
                    fingers = character.transform.GetChild(0).gameObject;
                    fingers.GetComponent<tk2dSprite>().spriteId = fingers.GetComponent<tk2dSprite>().GetSpriteIdByName("finger_cut");
                    character.transform.GetChild(1).gameObject.SetActive (false);
                } else {
                    fingers = character.transform.GetChild(1).gameObject;
                    fingers.SetActive(false);
                }

			gameMode.GetComponent<SawMode>().gameOverFingerCut = 0;
                break;
            
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                character.transform.GetChild(0).gameObject.SetActive(false); 
                fingers = character.transform.GetChild(1).gameObject;
                fingers.GetComponent<SpriteRenderer>().sprite = Constants.damageCharacter;
                fingers.SetActive(true);
                break;
        }
		if(!PlayGameServices.isSignedIn()){
			iTween.MoveTo(character, iTween.Hash("y", 3.1, "time", 0.5, "easeType", iTween.EaseType.linear,"onComplete","scorePanelAnimation","onCompleteTarget",gameObject));
		}else {
        	iTween.MoveTo(character, iTween.Hash("y", 3.75, "time", 0.5, "easeType", iTween.EaseType.linear,"onComplete","scorePanelAnimation","onCompleteTarget",gameObject));
		}
        
    }
    
    void scorePanelAnimation()
    {
        iTween.MoveTo(scorePanel, iTween.Hash("x", -2.34, "time", 0.5, "easeType", iTween.EaseType.linear));
	}

	void UpdateValuesToDatabase() {
		int get_best_score = Gamedata_Manager.mlist_modeDetails [Constants.GAMEMODETYPE - 1].best;
		get_best_score = get_best_score >= bestScore ? get_best_score : bestScore;

		
		
		float get_best_time = Gamedata_Manager.mlist_modeDetails [Constants.GAMEMODETYPE - 1].bestTime;
		get_best_time = get_best_time >= seconds ? get_best_time : seconds;
		
		string query = "UPDATE mode_manager SET best_score = " + get_best_score + "," +
						"best_time = " + get_best_time + "," + 
						"total_attempt = " + Gamedata_Manager.mlist_modeDetails [Constants.GAMEMODETYPE - 1].total_attempt + "," + 
						"success_attempt = " + Gamedata_Manager.mlist_modeDetails [Constants.GAMEMODETYPE - 1].success_attempt +
						" WHERE mode_id = " + Constants.GAMEMODETYPE + "";
		
		Gamedata_Manager.ExecuteNonDataQuery (query);


		Gamedata_Manager.setField_status ("game_data", "current_currency", 1, Constants.coins, "id");

       
	}

	IEnumerator OnGoogle_Click()
	{
		isGoogleLogin = true;
		yield return new WaitForSeconds(0.5f);

		if (GameController.instance.isInternetAvailable())
		{
			if (Constants.MarketPlace == "google")
			{
				if (!PlayGameServices.isSignedIn())
				{
					googleplaygameservices.googleBtn_pressed = 3;
					GameController.increase_count = 0;
					PlayGameServices.authenticate();
				}
			}
		}
		else {
			GameController.instance.ShowMessage (Constants.connection_error_msg,"ALERT!");
		}
	}
	
	void touchDown(Vector2 pos)
    {
        ray = GameController.instance.UICamera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, 20))
        {
            if (hit.transform.name.Contains("00_fbLogin") && allowTouch == true && GameController.instance.isTouchAvailable)
			{
				allowTouch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
				StartCoroutine("enableClick");
                if (Constants.SOUND_STATUS == 0)
                {
                    GameController.instance.OnBtnClickSound();
                }
				StartCoroutine(OnGoogle_Click());	
			}
            else if (hit.transform.name.Contains("00_Menu") && allowTouch == true && GameController.instance.isTouchAvailable)
            {
                allowTouch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
				StartCoroutine("enableClick");
                if (Constants.SOUND_STATUS == 0)
                {
                    GameController.instance.OnBtnClickSound();
                }
                Invoke("onMenuClick", 0.5f);

            }
            else if (hit.transform.name.Contains("01_try_Again") && allowTouch == true && GameController.instance.isTouchAvailable)
            {
                allowTouch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
                if (Constants.SOUND_STATUS == 0)
                {
                    GameController.instance.OnBtnClickSound();
                }
                Invoke("tryAgain",0.3f);

            }
            else if (hit.transform.name.Contains("02_UnlockMore") && allowTouch == true && GameController.instance.isTouchAvailable)
            {
                if (Constants.SOUND_STATUS == 0)
                {
                    GameController.instance.OnBtnClickSound();
                }
                allowTouch = false;
				GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
				StartCoroutine("enableClick");
				StartCoroutine(OnUnlockBtntap());

                
            }
			else if (hit.transform.name.Contains("BannerAd") && allowTouch == true && GameController.instance.isTouchAvailable)
			{
				allowTouch = false;
				StartCoroutine("enableClick");
				Constants.onButtonClick(hit);
			}
			else if (hit.transform.name.Contains("btn_lbToday") && allowTouch == true && GameController.instance.isTouchAvailable) {
				if(Last_Tap_Content_Id != 1){
					allowTouch = false;
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
					if (Constants.SOUND_STATUS == 0)
					{
						GameController.instance.OnBtnClickSound();
					}
					Display_Leaderboard_Click(1);
				}
			}
			else if (hit.transform.name.Contains("btn_lbWeekly") && allowTouch == true && GameController.instance.isTouchAvailable) {
				if(Last_Tap_Content_Id != 2){
					allowTouch = false;
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
					if (Constants.SOUND_STATUS == 0)
					{
						GameController.instance.OnBtnClickSound();
					}
					Display_Leaderboard_Click(2);
				}
			}
			else if (hit.transform.name.Contains("btn_lbOverAll") && allowTouch == true && GameController.instance.isTouchAvailable) {
				if(Last_Tap_Content_Id != 3){
					allowTouch = false;
					GameController.instance.AddButtonTouchEffect(hit.transform.gameObject,buttonEffectTime);
					if (Constants.SOUND_STATUS == 0)
					{
						GameController.instance.OnBtnClickSound();
					}
					Display_Leaderboard_Click(3);
				}
			}
			
        }
    }
    
	
	IEnumerator OnUnlockBtntap()
	{
        yield return new WaitForSeconds(0.5f);
		GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources("Prefabs/GameOver/mode_unlock_all"));
	}
	
	void tryAgain()
	{
		switch (Constants.GAMEMODETYPE)
		{
			case 1:
				gameMode.GetComponent<Guillitone>().onceShown = 0;
				break;
			case 2:
				gameMode.GetComponent<SawMode>().onceShown = 0;
				break;
			case 3:
				gameMode.GetComponent<wrecklessMode>().onceShown = 0;
				break;
            case 4:
                gameMode.GetComponent<SurvivalMode>().onceShown = 0;
                break;
            case 5:
                gameMode.GetComponent<RapidFireMode>().onceShown = 0;
                break;
            case 6:
                gameMode.GetComponent<TransformerMode>().onceShown = 0;
                break;
            case 7:
                gameMode.GetComponent<BeaKillerMode>().onceShown = 0;
                break;      
        }


        Constants.isGamePlayMode = true;
			
		GameController.instance.OnCloseButtonPressed();
	}
	
	void onMenuClick()
	{
		GameController.instance.OnBackButtonPressed();
	    GameController.instance.OnCloseButtonPressed();
	}

    void OnDestroy()
    {
        
        if (gameMode != null)
        {
            if(Constants.GAMEMODETYPE == 1)
            {
                gameMode.GetComponent<Guillitone>().restartGamePlay();        
            }
            else if (Constants.GAMEMODETYPE == 2)
            {
                gameMode.GetComponent<SawMode>().restartGamePlay();        
            }
            else if (Constants.GAMEMODETYPE == 3)
            {
                gameMode.GetComponent<wrecklessMode>().restartGamePlay();
            }
            else if (Constants.GAMEMODETYPE == 4)
            {
                gameMode.GetComponent<SurvivalMode>().restartGamePlay();
            }
            else if (Constants.GAMEMODETYPE == 5)
            {
                gameMode.GetComponent<RapidFireMode>().restartGamePlay();
            }
            else if (Constants.GAMEMODETYPE == 6)
            {
                gameMode.GetComponent<TransformerMode>().restartGamePlay();
            }
            else if (Constants.GAMEMODETYPE == 7)
            {
                gameMode.GetComponent<BeaKillerMode>().restartGamePlay();
            }
        }
    }

	IEnumerator enableClick()
	{
		yield return new WaitForSeconds(2.0f);
		allowTouch = true;
	}

	IEnumerator enableLBClick()
	{
		yield return new WaitForSeconds(0.3f);
		allowTouch = true;
	}

	void Display_Leaderboard_Click(int Content_Id, bool isEnableCalled = false)
	{
		StartCoroutine("enableLBClick");
		if (Content_Id != Last_Tap_Content_Id || isEnableCalled) {

			leaderboardDataObject.FindChild("01_txt").gameObject.SetActive(false);
			switch (Last_Tap_Content_Id)
			{
			case 1:
				leaderboardDataObject.FindChild("btn_lbToday").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbToday").GetComponent<tk2dSprite>().GetSpriteIdByName("Today");
				leaderboardDataObject.FindChild("Container_todaydata").gameObject.SetActive(false);
				break;
			case 2:
				leaderboardDataObject.FindChild("btn_lbWeekly").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbWeekly").GetComponent<tk2dSprite>().GetSpriteIdByName("weekly");
				leaderboardDataObject.FindChild("Container_weeklydata").gameObject.SetActive(false);
				break;
			case 3:
				leaderboardDataObject.FindChild("btn_lbOverAll").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbOverAll").GetComponent<tk2dSprite>().GetSpriteIdByName("Over_all");
				leaderboardDataObject.FindChild("Container_alldata").gameObject.SetActive(false);
				break;
			}
			Last_Tap_Content_Id = Content_Id;
			switch (Content_Id)
			{
			case 1:
				leaderboardDataObject.FindChild("btn_lbToday").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbToday").GetComponent<tk2dSprite>().GetSpriteIdByName("Today_1");
				break;
			case 2:
				leaderboardDataObject.FindChild("btn_lbWeekly").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbWeekly").GetComponent<tk2dSprite>().GetSpriteIdByName("weekly_1");
				break;
			case 3:
				leaderboardDataObject.FindChild("btn_lbOverAll").GetComponent<tk2dSprite>().spriteId = leaderboardDataObject.FindChild("btn_lbOverAll").GetComponent<tk2dSprite>().GetSpriteIdByName("Over_all_1");
				break;
			}

			if (isLeaderboardDataLoaded) {
				if (isTodaydata && Content_Id == 1) {
					leaderboardDataObject.FindChild("Container_todaydata").gameObject.SetActive(true);
					leaderboardDataObject.FindChild("Container_todaydata/Content").transform.localPosition = Vector3.zero;
				} else if (isWeeklydata && Content_Id == 2) {
					leaderboardDataObject.FindChild("Container_weeklydata").gameObject.SetActive(true);
					leaderboardDataObject.FindChild("Container_weeklydata/Content").transform.localPosition = Vector3.zero;
				} else if (isOverAllData && Content_Id == 3) {
					leaderboardDataObject.FindChild("Container_alldata").gameObject.SetActive(true);
					leaderboardDataObject.FindChild("Container_alldata/Content").transform.localPosition = Vector3.zero;
				} else {
					leaderboardDataObject.FindChild("01_txt").gameObject.SetActive(true);
				}
			}
			PlayerPrefs.SetInt("Display_Leaderboard_Type", Content_Id);
		}

	}

	public void SetCharacterPosition() {
		Vector3 posChara = character.transform.localPosition;
		character.transform.localPosition = new Vector3(posChara.x,posChara.y + 0.75f, posChara.z);
	}

	public IEnumerator Display_FBContainer() {
		isLeaderboardDataLoaded = false;
		transform.FindChild("01_AnimateLeaderBoard").FindChild("03_fbNotLogin").gameObject.SetActive(false);
		leaderboardDataObject.FindChild("btn_lbToday").gameObject.SetActive(true);
		leaderboardDataObject.FindChild("btn_lbWeekly").gameObject.SetActive(true);
		leaderboardDataObject.FindChild("btn_lbOverAll").gameObject.SetActive(true);
		int Tab_Select = PlayerPrefs.GetInt("Display_Leaderboard_Type", 1);
		Display_Leaderboard_Click(Tab_Select);

		leaderboardDataObject.FindChild("bg").gameObject.SetActive(true);
		GameObject loader = transform.FindChild("01_AnimateLeaderBoard").FindChild("loader").gameObject;
		loader.SetActive(true);

		if (Levelmanager.Counter == 10 || Levelmanager.isLeaderboardCalled) {
			Levelmanager.isLeaderboardCalled = false;
			Levelmanager.Counter = 0;
			//GetGoogle PlayGame Data
			#if (UNITY_ANDROID && !UNITY_EDITOR) || UNITY_EDITOR
			yield return new WaitForSeconds(1.5f);
			if (!isGoogleLogin && googleplaygameservices.isFatchDataCalled && googleplaygameservices.isSingleDataFetch) {
				googleplaygameservices.GetGoogleLeaderboard(Constants.GAMEMODETYPE);
				yield return new WaitForSeconds(1.0f);
			}
			#endif
		}
		Levelmanager.Counter = Levelmanager.Counter + 1;
		yield return new WaitForSeconds(0.5f);

		List<googleplaygameservices.GoogleFriendsData> google_Data = new List<googleplaygameservices.GoogleFriendsData>();
		google_Data = googleplaygameservices.GoogleLeaderBoard_Fetchdate(Constants.GAMEMODETYPE);
		#if (UNITY_ANDROID && !UNITY_EDITOR) || UNITY_EDITOR
		for(int i=0;i<3;i++) {
			if (google_Data.Count < 1) {
				yield return new WaitForSeconds(2.0f);
				google_Data.Clear ();
				google_Data = googleplaygameservices.GoogleLeaderBoard_Fetchdate(Constants.GAMEMODETYPE);
			} else {
				break;
			}
		}
		#endif
		isTodaydata = false;
		isWeeklydata = false;
		isOverAllData = false;

		if (google_Data.Count > 0) {
			List<googleplaygameservices.GoogleFriendsData> Display_Data = new List<googleplaygameservices.GoogleFriendsData>();
			GameObject FBMoveContainer = null;
				for(int CountValue = 0;CountValue<3;CountValue++)
				{
					Display_Data.Clear();
                    Display_Data = google_Data.FindAll(f => f.timeScope == CountValue);
					switch(CountValue)
					{
					case 0:
						if (Display_Data.Count > 0) {
							isTodaydata = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_todaydata/Content").gameObject;
						}
						break;
					case 1:
						if (Display_Data.Count > 0) {
							isWeeklydata = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_weeklydata/Content").gameObject;
						}
						break;
					case 2:
						if (Display_Data.Count > 0) {
							isOverAllData = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_alldata/Content").gameObject;
						}
						break;
					}

					if (Display_Data.Count > 0) {
						Display_Data = Display_Data.OrderByDescending(data => data.level).ToList();
						float XPosition = 0.00f, Yposition = -1.0f;
						int Container = 0;
						FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(Display_Data.Count * 0.85f);
						GameObject FBData;
	                    foreach(googleplaygameservices.GoogleFriendsData result in Display_Data)
	                    {
							FBData = GameController.instance.SpawnUIWindowFromResources("Prefabs/InviteFriends/GoogleContainer");
							FBData.name = "GoogleContainer_"+Container;
							FBData.transform.parent = FBMoveContainer.transform;
							FBData.transform.localPosition = new Vector3(XPosition,Yposition,0);
							if((Container+1)%2 == 0) {
								FBData.GetComponent<tk2dSprite>().spriteId = FBData.GetComponent<tk2dSprite>().GetSpriteIdByName("listing-bg");
							} else {
								FBData.GetComponent<tk2dSprite>().spriteId = FBData.GetComponent<tk2dSprite>().GetSpriteIdByName("listing-bg-1");
							}

	                        string FriendName = result.name;
	                        if (FriendName.Length > 18)
	                        {
	                            FriendName = FriendName.Substring(0, 17) + "..";
	                        }
	                        //Show player name with score
							TextMesh txt_temp = FBData.transform.FindChild("fr_name").GetComponent<TextMesh>();
	                        txt_temp.text = FriendName;
							txt_temp = null;
	                        FriendName = string.Empty;

							txt_temp = FBData.transform.FindChild("fr_score").GetComponent<TextMesh>();
	                        if (result.level == 0)
	                        {
	                            txt_temp.text = result.level.ToString();
	                        }
	                        else
	                        {
	                            txt_temp.text = result.level.ToString("##,#", CultureInfo.InvariantCulture);
	                        }
							txt_temp = null;

							FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(false);

	                        //Loading player images
	                        if (result.isImageLoaded)
	                        {
								
								FBData.transform.FindChild("FBLevelFRImg").renderer.material.mainTexture = result.photoTexture;
								FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(true);
	                        }
							
							Container++;
							Yposition -= 0.9f;

	                    }
						FBData = null;
					}
				}
			Display_Data = null;

		}
		google_Data = null;

		yield return new WaitForSeconds(0.2f);
		isLeaderboardDataLoaded = true;
		Display_Leaderboard_Click(PlayerPrefs.GetInt("Display_Leaderboard_Type", 1),true);
		if (!isTodaydata || !isWeeklydata || !isOverAllData) {
			StartCoroutine("Update_FBContainer");
		}
		if (loader != null) {
			loader.SetActive(false);
		}
	}

	public IEnumerator Update_FBContainer()
	{
		yield return new WaitForSeconds(3.0f);

		List<googleplaygameservices.GoogleFriendsData> google_Data = new List<googleplaygameservices.GoogleFriendsData>();
		google_Data = googleplaygameservices.GoogleLeaderBoard_Fetchdate(Constants.GAMEMODETYPE);

			List<googleplaygameservices.GoogleFriendsData> Display_Data = new List<googleplaygameservices.GoogleFriendsData>();
				GameObject FBMoveContainer = null;
				for(int CountValue = 0;CountValue<3;CountValue++)
				{
					Display_Data.Clear();
					
					Display_Data = google_Data.FindAll(f => f.timeScope == CountValue);
					switch(CountValue)
					{
					case 0:
					if (!isTodaydata) {
						if (Display_Data.Count > 0) {
							isTodaydata = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_todaydata/Content").gameObject;
						}
					} else {
						continue;
					}
						break;
					case 1:
					if (!isWeeklydata) {
						if (Display_Data.Count > 0) {
							isWeeklydata = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_weeklydata/Content").gameObject;
						}
					} else {
						continue;
					}
						break;
					case 2:
					if (!isOverAllData) {
						if (Display_Data.Count > 0) {
							isOverAllData = true;
							FBMoveContainer = leaderboardDataObject.FindChild("Container_alldata/Content").gameObject;
						}
					} else {
						continue;
					}
						break;
					}

					if (Display_Data.Count > 0) {
						Display_Data = Display_Data.OrderByDescending(data => data.level).ToList();
						float XPosition = 0.00f, Yposition = -1.0f;
						int Container = 0;
						FBMoveContainer.transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = Mathf.Ceil(Display_Data.Count * 0.85f);
						GameObject FBData;
	                    foreach(googleplaygameservices.GoogleFriendsData result in Display_Data)
	                    {
							FBData = GameController.instance.SpawnUIWindowFromResources("Prefabs/InviteFriends/GoogleContainer");
							
							FBData.name = "GoogleContainer_"+Container;
							FBData.transform.parent = FBMoveContainer.transform;
							FBData.transform.localPosition = new Vector3(XPosition,Yposition,0);
							if((Container+1)%2 == 0) {
								FBData.GetComponent<tk2dSprite>().spriteId = FBData.GetComponent<tk2dSprite>().GetSpriteIdByName("listing-bg");
							} else {
								FBData.GetComponent<tk2dSprite>().spriteId = FBData.GetComponent<tk2dSprite>().GetSpriteIdByName("listing-bg-1");
							}

							string FriendName = result.name;
	                        if (FriendName.Length > 18)
	                        {
	                            FriendName = FriendName.Substring(0, 17) + "..";
	                        }
	                        //Show player name with score
							TextMesh txt_temp = FBData.transform.FindChild("fr_name").GetComponent<TextMesh>();
	                        txt_temp.text = FriendName;
							txt_temp = null;
	                        FriendName = string.Empty;

							txt_temp = FBData.transform.FindChild("fr_score").GetComponent<TextMesh>();
	                        if (result.level == 0)
	                        {
	                            txt_temp.text = result.level.ToString();
	                        }
	                        else
	                        {
	                            txt_temp.text = result.level.ToString("##,#", CultureInfo.InvariantCulture);
	                        }
							txt_temp = null;
							
							FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(false);

	                        //Loading player images
	                        if (result.isImageLoaded)
	                        {
								
								FBData.transform.FindChild("FBLevelFRImg").renderer.material.mainTexture = result.photoTexture;
								FBData.transform.FindChild("FBLevelFRImg").gameObject.SetActive(true);
	                        }
							
                	
							Container++;
							Yposition -= 0.9f;
	                        
	                    }
						FBData = null;
					}
				}
		if (FBMoveContainer != null) {
			Display_Leaderboard_Click(PlayerPrefs.GetInt("Display_Leaderboard_Type", 1),true);
		}
		if (!isTodaydata || !isWeeklydata || !isOverAllData) {
			StopCoroutine("Update_FBContainer");
			StartCoroutine("Update_FBContainer");
		}



	}
}
