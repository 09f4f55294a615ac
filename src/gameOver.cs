/*
 * Runs the game-over popup. Awake bumps persistent counters in PlayerPrefs and chooses one share
 * button to show: Twitter share, Twitter follow, or Facebook, alternating on a stored share
 * counter. Each enable pauses the game, subscribes to Vungle video events and starts SetPopup,
 * which lays out the popup for the current mode and then tries, in priority order, a rate prompt,
 * a one-time video ad and an interstitial. Start reads the finished mode's score and best score,
 * submits positive scores to that mode's leaderboard, and starts the finger animation. The button
 * handlers leave to the main screen, retry the mode, or run share and follow flows that grant
 * coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class gameOver : MonoBehaviour {

	/// <summary>
	/// Singleton reference set in Awake; a later instance destroys its own GameObject while the
	/// first one stays registered.
	/// </summary>
	public static gameOver instance;

	// UI Objects
	public Text txtScore;
	public Text txtBestScore;
	public Text txtCoins;
	/// <summary>
	/// Score of the finished round, written in Start. SetPopup reads it only after a 0.1 s wait, so
	/// Start has set it by then.
	/// </summary>
	int Score;
	/// <summary>
	/// FingerImg is the animated figure: Start gives it a per-mode sprite and FingerAnim slides it
	/// upward.
	/// </summary>
	public GameObject gamecenterBtn,googleSignInBtn,FingerImg,main_leaderboard;
	/// <summary>
	/// Each share button has a Guillotine-mode variant (btnGuilli*) and a plain variant. Awake
	/// activates exactly one of the four, and SetPopup may swap a Guilli variant for its plain
	/// counterpart.
	/// </summary>
	public GameObject btnGuilliFB,btnGuilliTW,btnFB,btnTW,btnWatch,btn_retry;
	/// <summary>
	/// Alternate sprite put on FingerImg when a Guillotine or Saw round ended with missingChanse
	/// set.
	/// </summary>
	public Sprite FingerImg1;

	/// <summary>
	/// Upward distance for FingerAnim's move. It is lowered to 2.2 for every mode except Saw and
	/// Guillotine.
	/// </summary>
	float FingerImgPos = 2.5f;

	/// <summary>
	/// Lifetime game-over count kept in PlayerPrefs. The first popup ever sees 1, and the rate
	/// prompt keys off the values 4, 12, 24, 72 and 100.
	/// </summary>
	private int GameOverCount;
	/// <summary>
	/// Second persistent game-over counter, kept under its own key. It drives the cadence of the
	/// automatic video (every 4th) and of the interstitials.
	/// </summary>
	private int GameOverSessionCount;
	/// <summary>
	/// True while the video that SetPopup starts on its own is playing. OnAdViewedEvent then skips
	/// the coin reward once and clears the flag.
	/// </summary>
	bool isVideoOnGameOverCnt=false;
	/// <summary>
	/// Set when the follow page is opened. OnApplicationPause pays 100 coins when the app resumes
	/// with this flag set.
	/// </summary>
	bool isTwFollowus;
	// Audio Clips
	public AudioClip coinCollect;

	bool isRetryGameplay;
	/// <summary>
	/// Runs once per popup instance, before OnEnable and Start, so the counters and the
	/// share-button choice are settled before SetPopup runs.
	/// </summary>
	void Awake ()
	{
		if (instance == null)
			instance = this;
		else
			Destroy(gameObject);
		
		gamecenterBtn.SetActive(false);

		// Read, increment and store, so every popup creation counts as one game over.
		GameOverCount = PlayerPrefs.GetInt("GameOverCount", 0);
		GameOverCount++;
		PlayerPrefs.SetInt("GameOverCount", GameOverCount);

		GameOverSessionCount = PlayerPrefs.GetInt("GameOverSessionCount", 0);
		GameOverSessionCount++;
		PlayerPrefs.SetInt("GameOverSessionCount", GameOverSessionCount);

		// The parity of ShareCount alternates the offer. Example: a stored 0 is even, so Twitter
		// is offered and 1 is stored; the next popup sees 1, so Facebook is offered and 2 is
		// stored.
		int shareCount = PlayerPrefs.GetInt("ShareCount", 0);
		if(shareCount % 2 == 0){
			// The Twitter share has not been rewarded yet, so the button offers +200.
			if(PlayerPrefs.GetInt("isTwitterPost",0) == 0){
				btnGuilliTW.transform.FindChild("txtcoins").GetComponent<Text>().text="+200";
				btnTW.transform.FindChild("txtcoins").GetComponent<Text>().text="+200";
				if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
					btnGuilliTW.SetActive(true);
				}else{
					btnTW.SetActive(true);
				}
			}else if(PlayerPrefs.GetInt("isTwitterFollowUs",0) == 0){
				btnGuilliTW.transform.FindChild("txtcoins").GetComponent<Text>().text="+100";
				btnTW.transform.FindChild("txtcoins").GetComponent<Text>().text="+100";
				btnGuilliTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnTWFollow");
				btnTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnTWFollow");
				if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
					btnGuilliTW.SetActive(true);
				}else{
					btnTW.SetActive(true);
				}
			}else{
				if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
					btnGuilliFB.SetActive(true);
				}else{
					btnFB.SetActive(true);
				}
			}
		}else{
			if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
				btnGuilliFB.SetActive(true);
			}else{
				btnFB.SetActive(true);
			}
		}
		shareCount++;
		PlayerPrefs.SetInt("ShareCount", shareCount);
	}

	/// <summary>
	/// The subscriptions are paired with removals in OnDisable, so the Vungle callbacks reach this
	/// popup only while it is enabled.
	/// </summary>
	void OnEnable(){
		Vungle.onAdStartedEvent += OnAdStartedEvent;
		Vungle.onAdViewedEvent += OnAdViewedEvent;
		GameController.instance.isGamePaused = true;
		GameController.instance.isGamePlay = false;
		isVideoOnGameOverCnt=false;
		// Started by its string name, which is the form StopCoroutine can match by name.
		StartCoroutine("SetPopup");
	}
	IEnumerator SetPopup(){
		GameController.instance.ReleaseAllMemeory();
		// Start runs after OnEnable. This wait lets Start fill Score and the texts before the
		// checks below read them.
		yield return new WaitForSeconds(0.1f);
		// Modes other than Guillotine never show the watch button. Saw also hides the coin panel
		// and moves the score panel to (-300, 140).
		if(GamePlayController.CurrentGameMode != GamePlayController.GameMode.GUILLITION_MODE){
			btnWatch.SetActive(false);
			if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE){
				txtCoins.transform.parent.gameObject.SetActive(false);
				txtScore.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300,140);
			}
		}else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
			// In Guillotine mode the watch button is dropped when the device is offline, no video
			// is ready, or the shown coin amount is 0. The active Guilli share button is then
			// replaced by its plain counterpart. int.Parse requires txtCoins to hold an integer.
			if(!GameController.instance.isInternetAvailable() || !FrequencyManager.instance.IsVideoAvailable(true) || int.Parse(txtCoins.text) == 0){
				btnWatch.SetActive(false);
				if(btnGuilliTW.activeSelf){
					btnGuilliTW.SetActive(false);
					btnTW.SetActive(true);
				}else if(btnGuilliFB.activeSelf){
					btnGuilliFB.SetActive(false);
					btnFB.SetActive(true);
				}
			}
		}
		// Priority: rate prompt, then the automatic video, then an interstitial. isRateShown
		// blocks every later step once anything has been shown.
		bool isRateShown = false;
		bool isChartboost = false;
		// Milestone prompt: a positive score and a lifetime count of exactly 4, 12, 24, 72 or 100,
		// subject to FrequencyManager allowing it.
		if(Score > 0 && (GameOverCount == 4 ||  GameOverCount == 12 ||  GameOverCount == 24 ||  GameOverCount == 72 || GameOverCount == 100))
		{
			if(FrequencyManager.instance.IsRateAvailable()){
				isRateShown = true;
				GameObject RateUs = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/ReviewGame");
				GameController.instance.PushWindow(RateUs);
				RateUs = null;
			}
		}else{ 
			// Outside the milestones: a score of at least 100, at least 3 app launches, and
			// IsRateShow(false) must all hold.
			if(Score >= 100 && PlayerPrefs.GetInt ("appLaunchCount", 0) >= 3 && FrequencyManager.instance.IsRateShow(false)){
				isRateShown = true;
				GameObject RateUs = GameController.instance.SpawnUIWindowFromResources("Prefabs/UI/ReviewGame");
				GameController.instance.PushWindow(RateUs);
				RateUs = null;
			}
		}
		// Every 4th session game over can start a video, but GameOverVideo is set to 1 the first
		// time. Example: at count 4 the video plays and the flag is stored, so count 8 is skipped.
		// Removed ads (RemoveAds non-zero) disable this path.
		if(!isRateShown && GameController.instance.isInternetAvailable() && GameOverSessionCount%4 == 0 && PlayerPrefs.GetInt("GameOverVideo",0) == 0 && GameController.RemoveAds == 0 && FrequencyManager.instance.IsVideoAvailable(true)){
			PlayerPrefs.SetInt("GameOverVideo",1);
			isVideoOnGameOverCnt = true;
			isRateShown = true;		
			FrequencyManager.instance.ShowVideoAd(0f);
		}
		// Interstitial counts are 2, 7 and 15, then every multiple of 10 above 15: 20, 30 and so
		// on. At 25, 25 % 10 is 5, so nothing is shown. The sources are tried in order: Facebook,
		// then Chartboost, then the house banner ad after 0.5 s.
		if(GameOverSessionCount == 2 || GameOverSessionCount == 7 || GameOverSessionCount == 15 || (GameOverSessionCount > 15 && GameOverSessionCount%10 == 0)){
			if(!isRateShown && GameController.RemoveAds == 0){
				if(FBInterstitialAdsController.instance.isIntestitialAvaiable){
					isChartboost =true;
					FBInterstitialAdsController.instance.ShowInterstitial();
				}else if(ChartboostAdsController.instance.IsInterstitialAvailable(false)){
					isChartboost =true;
					ChartboostAdsController.instance.ShowInterstitial(0f);
				}else{
					isChartboost =true;
				GameController.instance.isHouseAdsCalled = true;
				GameController.instance.BannerInterAdShow(0.5f);
				}
			}
		}
		// Sets the Twitter button caption from isTwitterPost on every enable, overriding the
		// caption Awake chose.
		if(PlayerPrefs.GetInt ("isTwitterPost", 0) == 0){
			btnGuilliTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnFBShare");
			btnTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnFBShare");
		}else{
			btnGuilliTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnTWFollow");
			btnTW.transform.FindChild("Text_btnFBShare").GetComponent<Text>().text=LocaleManager.instance.GetLocaleString("Text_btnTWFollow");
		}
	}
	/// <summary>
	/// Undoes OnEnable: unpauses, unsubscribes from Vungle, and asks GameServices to fetch
	/// leaderboard data.
	/// </summary>
	void OnDisable(){
		GameServices.instance.Fatch_Leaderboard_Data();
		GameController.instance.isGamePaused = false;
		Vungle.onAdStartedEvent-=OnAdStartedEvent;
		Vungle.onAdViewedEvent -= OnAdViewedEvent;
		StopCoroutine(FingerAnim());
	}
	void OnAdStartedEvent()
	{
		
	}
	/// <summary>
	/// Fires for any Vungle video viewed while the popup is enabled. A watch-button video grants
	/// the coin amount shown in txtCoins through coinCollectAnim. The automatic game-over video
	/// grants nothing and only clears the flag.
	/// </summary>
	void OnAdViewedEvent(double watchTime, double videoTime)
	{
		if(!isVideoOnGameOverCnt){
			int rewards = int.Parse(txtCoins.text);
			
			StartCoroutine("coinCollectAnim",rewards);
			// This local variable hides the btnWatch field. It is found by path under
			// gameOverContainer, and disabling its Button blocks a second claim while the
			// animation runs.
			Transform btnWatch = this.transform.FindChild("gameOverContainer/btn-Watch");
			btnWatch.GetComponent<Button> ().enabled = false;	
		}else
			isVideoOnGameOverCnt = false;
	}

	/// <summary>
	/// Counts the txtCoins text up by one every 0.1 s, for coins steps, starting from its current
	/// value.
	/// </summary>
	IEnumerator StartTextAnim(int coins){
		int coinTxt = int.Parse(txtCoins.text);
		for(int i=0; i < coins; i++){
			coinTxt++;
			txtCoins.text = coinTxt.ToString();
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Spawns one particle and adds one coin every 0.1 s, so a 30-coin reward takes about 3 s.
	/// After the second coin (i == 1) it also starts the text count-up. At the end it writes back
	/// the text captured at entry, refreshes the currency display, and greys out and disables the
	/// watch button at alpha 120.
	/// </summary>
	IEnumerator coinCollectAnim(int coins){
		int coinTxt = int.Parse(txtCoins.text);
		for(int i=0; i < coins; i++){
			GameObject coinAnim = (GameObject)Instantiate(Resources.Load("Particles/prefabs/coin collect gameover"));
			coinAnim.transform.SetParent(this.transform.FindChild("gameOverContainer/btn-Watch/CoinCollect"));
			coinAnim.transform.localPosition = new Vector3(-74,-20,0);
			coinAnim.transform.localScale = Vector3.one;
			// Coins are added straight to the static total. The display is refreshed only once, by
			// UpdateGameCurrencyFromConstans after the loop.
			GameController.Coins += 1;
			if(GameController.instance.isSoundEnabled)
				GameController.instance.GetComponent<AudioSource>().PlayOneShot(coinCollect);
			yield return new WaitForSeconds(0.1f);
			if(i == 1)
			{
				StartCoroutine("StartTextAnim",coins);
			}
		}
		txtCoins.text = coinTxt.ToString();
		GameController.instance.UpdateGameCurrencyFromConstans(0);
		Transform btnWatch = this.transform.FindChild("gameOverContainer/btn-Watch");
		btnWatch.GetComponent<Image>().color = new Color32(255,255,255,120);
		btnWatch.GetComponent<Button>().enabled = false;
		btnWatch.FindChild("Text_BtnRetry").GetComponent<Text>().color = new Color32(255,255,255,120);
	}
	
	// Use this for initialization
	void Start () {
		
		// With ads removed (RemoveAds non-zero), the leaderboard object moves 90 units down.
		if(GameController.RemoveAds == 0)
		{
		}else{
			main_leaderboard.transform.localPosition = new Vector3(main_leaderboard.transform.localPosition.x, main_leaderboard.transform.localPosition.y - 90f, main_leaderboard.transform.localPosition.z);
		}
		
		// The classic key is only a default; every case below reloads the best score from its own
		// mode's key.
		int bestScore = PlayerPrefs.GetInt ("classicBestScore", 0);
		Score = 0;
		string Leaderboard_ID = string.Empty;

		// Each case sets the figure sprite, the best-score key, the score, and the index passed to
		// GetLeaderboard_MarketPlaceId. The indexes are Guillotine 1, Saw 2, Wreckless 3, Survival
		// 4, RapidForce 5, Transformer 6 and BeaKiller 7. A score of 0 is never submitted.
		switch(GamePlayController.CurrentGameMode){
			//first mode
		case GamePlayController.GameMode.GUILLITION_MODE :	
			if (GamePlay_Guillition.instance.missingChanse) {
				FingerImg.GetComponent<Image>().sprite = FingerImg1;
			}
			bestScore = PlayerPrefs.GetInt ("classicBestScore", 0);
			Score = GamePlay_Guillition.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(1);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;

			//second mode		
		case GamePlayController.GameMode.SAW_MODE :
			if (GamePlay_Saw.instance.missingChanse) {
				FingerImg.GetComponent<Image>().sprite = FingerImg1;
			}
			bestScore = PlayerPrefs.GetInt ("SawBestScore", 0);
			Score = GamePlay_Saw.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(2);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
			//Third Mode
		case GamePlayController.GameMode.SURVIVAL_MODE :
			// Character-based modes show the player's character sprite instead, sized to 130 by
			// 170.
			FingerImg.GetComponent<Image>().sprite = GamePlay_Survival.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(),130f);
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(),170f);
			bestScore = PlayerPrefs.GetInt ("SurvivalBestScore", 0);
			Score = GamePlay_Survival.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(4);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
			//fourth mode
		case GamePlayController.GameMode.RAPIDFORECE_MODE :
			FingerImg.GetComponent<Image>().sprite = GamePlay_RapidForce.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(),130f);
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(),170f);
			bestScore = PlayerPrefs.GetInt ("RapidForceBestScore", 0);
			Score = GamePlay_RapidForce.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(5);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
			//fifth mode
		case GamePlayController.GameMode.TRANSFORMER_MODE :
			FingerImg.GetComponent<Image>().sprite = GamePlay_Transformer.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(),130f);
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(),170f);
			bestScore = PlayerPrefs.GetInt ("TransformerBestScore", 0);
			Score = GamePlay_Transformer.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(6);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
			//Sixth mode
		case GamePlayController.GameMode.BE_A_KILLER_MODE :
			FingerImg.GetComponent<Image>().sprite = GamePlay_BeaKiller.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(),130f);
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(),170f);
			bestScore = PlayerPrefs.GetInt ("BeaKillerBestScore", 0);
			Score = GamePlay_BeaKiller.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(7);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
			//Seventh mode
		case GamePlayController.GameMode.WRECKLESS_MODE :
			FingerImg.GetComponent<Image>().sprite = GamePlay_WrecklessMode.instance.spriteRendererCharacter.sprite;
			GamePlayController.instance.SetWidth(FingerImg.GetComponent<RectTransform>(),130f);
			GamePlayController.instance.SetHeight(FingerImg.GetComponent<RectTransform>(),170f);
			bestScore = PlayerPrefs.GetInt ("WrecklessBestScore", 0);
			Score = GamePlay_WrecklessMode.instance.score;
			if(Score>0)
			{
				Leaderboard_ID = GameDataManager.GetLeaderboard_MarketPlaceId(3);
				PlayGameServices.submitScore (Leaderboard_ID, Score, string.Empty);
			}
			break;
		}
		// Shows the stored best score as read; it is not compared with Score here.
		txtBestScore.text = bestScore.ToString ();
		txtScore.text = Score.ToString();
		StartCoroutine(FingerAnim());
		// Moving the popup to first sibling makes it render before, and so under, its sibling UI
		// objects.
		transform.SetAsFirstSibling();
	}
	IEnumerator SpotAdShow()
	{
		yield return new WaitForSeconds(0.1f);
	}
	
	IEnumerator FingerAnim()
	{
		// Every mode except Saw and Guillotine uses the shorter 2.2 travel.
		if(GamePlayController.CurrentGameMode !=  GamePlayController.GameMode.SAW_MODE && GamePlayController.CurrentGameMode != GamePlayController.GameMode.GUILLITION_MODE){
			FingerImgPos = 2.2f;
		}

		yield return new WaitForSeconds(0.5f);
		
		// MoveBy is relative: the figure rises by FingerImgPos over 0.5 s at constant speed, after
		// the 0.5 s delay above.
		iTween.MoveBy(FingerImg, iTween.Hash("y",FingerImgPos,"time",0.5f,"easeType",iTween.EaseType.linear));
	}
	/// <summary>
	/// Leaves to the main menu. For the current mode it finds the mode's root object by name,
	/// spawns and pushes the main screen, slides the old screen left and the new one in from the
	/// right, then despawns the mode root. The 0.01 s tweens ignore timescale, so they complete
	/// even while the game is paused.
	/// </summary>
	public void OnMenuButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.OnCloseButtonPressed (true);
			GameController.instance.DisableTouchForDelay (0.5f, true);
			if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE)
			{
				// Guillotine can be hosted under either GUI_Guillotine or GamePlay_Guillition; the
				// first is checked first.
				if(GameObject.Find("GUI_Guillotine") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GUI_Guillotine");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					GameController.instance.DespawnUIScreen(GameObject.Find("GUI_Guillotine").transform);
				}
				else
				{
					if(GameObject.Find("GamePlay_Guillition") != null)
					{
						GameController.instance.PopScreeen();
						GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
						GameObject modeScreen = GameObject.Find("GamePlay_Guillition");
						GameController.instance.PushScreen("Prefabs/MainScreen");
						iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
						iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					}
					GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Guillition").transform);
				}
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
			{
				if(GameObject.Find("GamePlay_Saw") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_Saw");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Saw").transform);
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
			{
				if(GameObject.Find("GamePlay_Survival") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_Survival");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Survival").transform);
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
			{
				if(GameObject.Find("GamePlay_RapidForce") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_RapidForce");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_RapidForce").transform);
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
			{
				if(GameObject.Find("GamePlay_Transformer") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_Transformer");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Transformer").transform);
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
			{
				if(GameObject.Find("GamePlay_BeaKiller") != null)
				{
					GameController.instance.PopScreeen();
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_BeaKiller");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_BeaKiller").transform);
			}
			else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
			{
				// Unlike the other modes, this branch does not call PopScreeen before spawning the
				// main screen.
				if(GameObject.Find("GamePlay_WrecklessMode") != null)
				{
					GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen",true);
					GameObject modeScreen = GameObject.Find("GamePlay_WrecklessMode");
					GameController.instance.PushScreen("Prefabs/MainScreen");
					iTween.MoveTo(modeScreen,iTween.Hash("x",-6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
					iTween.MoveFrom(mainScreen,iTween.Hash("x",6.7f,"time",0.01f,"easeType",iTween.EaseType.easeInBack,"ignoretimescale",true));
				}
				GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_WrecklessMode").transform);
			}
		}
	}
	/// <summary>
	/// Ignored while touch is disabled; otherwise the retry runs as a coroutine so it can wait a
	/// frame step.
	/// </summary>
	public void OnTryAgainButtonPressed()
	{
		
		if(GameController.instance.isTouchAvailable)
		{	
			StartCoroutine(OnTryAgainButton());
		}
	}
	/// <summary>
	/// Closes the popup, blocks touch for 0.5 s, then after a short wait marks gameplay active and
	/// calls retryGame on the current mode's instance.
	/// </summary>
	IEnumerator OnTryAgainButton()
	{
		GameController.instance.OnCloseButtonPressed (true);
		GameController.instance.DisableTouchForDelay (0.5f, true);
		yield return new WaitForSeconds(0.01f);
		GameController.instance.isGamePlay = true;
		isRetryGameplay = true;
		if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE)
		{
			// Both branches make the same retryGame call.
			if(GameObject.Find("GUI_Guillotine") != null)
			{
				GamePlay_Guillition.instance.retryGame();
			}
			else
			{
			GamePlay_Guillition.instance.retryGame();
			}
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE)
		{
			GamePlay_Saw.instance.retryGame();
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE)
		{
			GamePlay_Survival.instance.retryGame();
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE)
		{
			GamePlay_RapidForce.instance.retryGame();
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE)
		{
			GamePlay_Transformer.instance.retryGame();
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE)
		{
			GamePlay_BeaKiller.instance.retryGame();
		}
		else if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE)
		{
			GamePlay_WrecklessMode.instance.retryGame();
		}
	}
	
	/// <summary>
	/// Only blocks touch for 0.5 s, and only when recording permission is granted; nothing else
	/// happens here.
	/// </summary>
	public void OnPlayVideoPressed()
	{
		
		if(GameController.instance.isTouchAvailable && GameController.instance.recordingPermissionGranted)
		{
			GameController.instance.DisableTouchForDelay (0.5f, true);
		}
		
	}
	
	/// <summary>
	/// Online, it starts the Facebook post. Offline, it shows the localized common_msg_1 message
	/// under the txt_note title.
	/// </summary>
	public void OnShareButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			if(GameController.instance.isInternetAvailable())
			{
				GameController.instance.DisableTouchForDelay (0.5f, true);
				btnFBShare();
			}
			else
			{
				string msg = LocaleManager.instance.GetLocaleString("common_msg_1");
				string title = LocaleManager.instance.GetLocaleString("txt_note");
				GameController.instance.ShowMessage(msg,title,false,string.Empty);
			}
		}
	}

	/// <summary>
	/// Blocks touch for 5 s during login. On success it calls btnFBShare again, which then finds
	/// the user logged in and posts.
	/// </summary>
	void FBLogin()
	{
		GameController.instance.DisableTouchForDelay (5f, true);
		FacebookHelper.instance.Login(delegate(bool IsUserLogedIn) {
				if(IsUserLogedIn){
					GameController.instance.DisableTouchForDelay (5f, true);
					btnFBShare();
				}
			});
	}
	void btnFBShare(){
		if(GameController.instance.isInternetAvailable()){
			if (FacebookHelper.instance.isUserLoggedIn ()) {
				string gameImageTitle = "Guillotine Mode";
				string gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Guillotine_Mode.png";
				if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.GUILLITION_MODE){
					gameImageTitle = "Guillotine Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Guillotine_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.SAW_MODE){
					gameImageTitle = "Saw Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Saw_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.WRECKLESS_MODE){
					gameImageTitle = "Fun Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Fun_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.SURVIVAL_MODE){
					gameImageTitle = "Survival Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Survival_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.RAPIDFORECE_MODE){
					gameImageTitle = "Rapidforce Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Rapidforce_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.TRANSFORMER_MODE){
					gameImageTitle = "Transformer Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Transformer_Mode.png";
				}else if(GamePlayController.CurrentGameMode ==  GamePlayController.GameMode.BE_A_KILLER_MODE){
					gameImageTitle = "Be A Killer Mode";
					gameImageURL = "https://securegames.example/serverdata/finger_slayer/fbpost/Be_A_Killer_Mode.png";
				}
				string gameDescriptionString = "I just scored "+Score+" points in "+gameImageTitle+" of Finger Slayer.";
				string title									=	"Can you beat my score?";
				FacebookHelper.facebookInstance.PostDialog("https://play.google.com/store/apps/details?id=com.lannolin.fingerslayer",title, gameImageURL, gameDescriptionString, PostHandler1);
			} else {
				this.FBLogin();
			}
		}else{
		}
	}	
	/// <summary>
	/// Only restores the short touch lock; Facebook posts grant no coins.
	/// </summary>
	void PostHandler1(bool isresult){
		GameController.instance.DisableTouchForDelay (0.5f, true);
		if (isresult) {
		}
	}

	/// <summary>
	/// Blocks touch for 1 s and hands the click to GameServices.
	/// </summary>
	public void OnAchivementButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay (1f, true);
			
			GameServices.instance.OnAchievementClick();
		}
	}
	
	/// <summary>
	/// Same pattern as the achievements button, but opens the leaderboard.
	/// </summary>
	public void OnLedarboardButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay (1f, true);
			GameServices.instance.OnLeaderBoardClick();
		}
	}
	
	/// <summary>
	/// Online, it asks GameServices for displayLeaderboard; offline, it shows the same localized
	/// message as the share button.
	/// </summary>
	public void OnGoogleSignInButtonPressed()
	{
		print("Google..");
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay (0.5f, true);
			if(GameController.instance.isInternetAvailable()){
				GameServices.instance.RequestManager("displayLeaderboard");
			}else{
				string msg = LocaleManager.instance.GetLocaleString("common_msg_1");
				string title = LocaleManager.instance.GetLocaleString("txt_note");
				GameController.instance.ShowMessage(msg,title,false,string.Empty);
			}
		}
	}
	/// <summary>
	/// Only applies the touch lock.
	/// </summary>
	public void OnGameCenterButtonPressed()
	{
		print("OnGameCenterButtonPressed..");
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay (0.5f, true);
		}
	}
	
	/// <summary>
	/// Because isVideoOnGameOverCnt stays false for this video, OnAdViewedEvent treats it as a
	/// rewarded view and pays the coins.
	/// </summary>
	public void OnVideoButtonPressed()
	{
		if(GameController.instance.isTouchAvailable)
		{
			GameController.instance.DisableTouchForDelay (0.5f, true);
			if(GameController.instance.isInternetAvailable()){
				FrequencyManager.instance.ShowVideoAd(0f);
			}
		}
	}
	/// <summary>
	/// The first reward is for a Twitter share, with login first when needed. Once that is claimed,
	/// the button opens the follow page and pays on return through OnApplicationPause. Touch is
	/// locked for 2 s while sharing.
	/// </summary>
	public void OnShareOnTwitterPressed()
	{
		print("OnShareOnTwitterPressed.....");
		if(GameController.instance.isTouchAvailable)
		{
			if(GameController.instance.isInternetAvailable()){
				if(PlayerPrefs.GetInt("isTwitterPost",0)==0){// 0 for twitter shere 1 for follow us
					GameController.instance.DisableTouchForDelay (2f, true);
					if (!FacebookHelper.twitterInstance.isUserLoggin()) {
						FacebookHelper.twitterInstance.Login (delegate(bool IsUserLogedIn) {
							if(IsUserLogedIn){
								OnTWShare_click();
							}
						});
					} else {
						OnTWShare_click();
					}
				}else{
					isTwFollowus = true;
					Application.OpenURL("https://mobile.twitter.com/LannoLin");
				}
			}else{
				string msg = LocaleManager.instance.GetLocaleString("common_msg_1");
				string title = LocaleManager.instance.GetLocaleString("txt_note");
				GameController.instance.ShowMessage(msg,title,false,string.Empty);
				GameController.instance.DisableTouchForDelay (0.5f, true);
			}
		}
	}
	/// <summary>
	/// On a successful post it stores isTwitterPost = 1 and adds 200 coins, then shows a message,
	/// centres the retry button horizontally and hides the Twitter buttons. The touch lock is reset
	/// to 0.5 s whether or not the post succeeded.
	/// </summary>
	void OnTWShare_click(){
		GameController.instance.DisableTouchForDelay (5f, true);
		FacebookHelper.twitterInstance.PostDialog("This is hard, but loving the game. Addicted to Finger Slayer! https://t.co/fCQX4ohMxh", delegate(bool isShare) {
				if(isShare){
					PlayerPrefs.SetInt("isTwitterPost",1);
					GameController.Coins += 200;
					GameController.instance.UpdateGameCurrencyFromConstans(0);
					GameController.instance.ShowMessage(LocaleManager.instance.GetLocaleString("Text_GotCoins"),"Congratulations!",false,string.Empty);
					(btn_retry.transform).GetComponent<RectTransform>().anchoredPosition = new Vector2(0,(btn_retry.transform).GetComponent<RectTransform>().anchoredPosition.y);
					if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
						btnGuilliTW.SetActive(false);
						btnTW.SetActive(false);
					}else{
						btnTW.SetActive(false);
					}
				}
				GameController.instance.DisableTouchForDelay (0.5f, true);
			});
	}
	/// <summary>
	/// Fires when the app resumes after the follow page was opened. It pays 100 coins once, stores
	/// isTwitterFollowUs = 1, and applies the same button changes as the share reward. The reward
	/// depends only on returning to the app.
	/// </summary>
	void OnApplicationPause(bool isPause){
		if(!isPause && isTwFollowus){
			isTwFollowus = false;
			PlayerPrefs.SetInt("isTwitterFollowUs",1);
			GameController.Coins += 100;
			GameController.instance.UpdateGameCurrencyFromConstans(0);
			GameController.instance.ShowMessage(LocaleManager.instance.GetLocaleString("Text_GotCoins"),"Congratulations!",false,string.Empty);
			(btn_retry.transform).GetComponent<RectTransform>().anchoredPosition = new Vector2(0,(btn_retry.transform).GetComponent<RectTransform>().anchoredPosition.y);
			if(GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE){
				btnGuilliTW.SetActive(false);
				btnTW.SetActive(false);
			}else{
				btnTW.SetActive(false);
			}
		}
	}
}
