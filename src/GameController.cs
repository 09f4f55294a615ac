using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one screen controller of the game: the stack of screens and popups, spawning from Resources,
/// the touch lock, the back button, sound and the coin count. It sits on the first scene's object
/// beside the UI camera, and its Start shows the main screen.
/// </summary>
public class GameController : MonoBehaviour
{
	public static GameController instance;

	public static int Coins;
	public static int RemoveAds;
	public static int Score2x;
	public static string AppVersion = "1.0";

	// Cleared only while a mode's countdown runs; the hardware back key closes the top popup while it is set.
	public static bool isbackButtonAvailable = true;
	// Reset to 0 before a video, a link or a sign-in leaves the game.
	public static int increase_count;
	public static int shop_count;

	public Camera UICamera;
	public GameObject ScreenCanvas;
	public AudioClip buttonClickSound;

	public bool isTouchAvailable = true;
	public bool isGamePaused;
	public bool isGamePlay;
	public bool isNativeCalled;
	public bool isMopubAdShow;
	public bool isHouseAdsCalled;
	public bool recordingPermissionGranted;
	public string CurrentVideoScreen = "";

	// Both follow the one sound setting that the settings screen keeps (0 = on).
	public bool isSoundEnabled { get { return Constants.SOUND_STATUS == 0; } }
	public bool isMusicEnabled { get { return Constants.SOUND_STATUS == 0; } }

	private List<GameObject> windowStack = new List<GameObject>();
	private List<GameObject> screenStack = new List<GameObject>();
	private Coroutine touchLock;
	public List<string> shownMessages = new List<string>();

	void Awake()
	{
		instance = this;
		if (buttonClickSound == null)
			buttonClickSound = Resources.Load<AudioClip>("Sounds/buttonclick");
		shop_count = PlayerPrefs.GetInt("shop_count", 0);
		RemoveAds = PlayerPrefs.GetInt("AnyInAppDone", 0);
		IAPManager.initIAP();
	}

	void Start()
	{
		SpawnUIWindowFromResources("Prefabs/MainScreen");
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && isbackButtonAvailable && windowStack.Count > 1)
		{
			// The back key on the game over goes back as its Menu button does: the mode closes too.
			bool gameOver = getItemOnStack() == "ClassicGameOver";
			OnBackButtonPressed();
			if (gameOver)
				OnCloseButtonPressed();
		}
	}

	#region Spawning
	/// <summary>A prefab from Resources as an object of the scene's own, named after the last part of the path.</summary>
	private GameObject Spawn(string path)
	{
		Object prefab = Resources.Load(path);
		if (prefab == null)
		{
			Debug.LogError("No prefab at Resources/" + path);
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = path.Substring(path.LastIndexOf('/') + 1);
		return go;
	}

	/// <summary>A popup or screen, placed in front of everything already on the stack.</summary>
	public GameObject SpawnUIWindowFromResources(string path)
	{
		// The depth is taken before spawning: a screen that pushes itself in Awake (MainScreen) is not in front of itself.
		int depth = windowStack.Count;
		GameObject go = Spawn(path);
		if (go != null)
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -(depth + 1));
		return go;
	}

	/// <summary>A full screen; shown at once when show is true.</summary>
	public GameObject SpawnUIScreenFromResources(string path, bool show)
	{
		GameObject go = Spawn(path);
		if (go != null)
			go.SetActive(show);
		return go;
	}

	public GameObject SpawnPrefabFromResources(string path)
	{
		return Spawn(path);
	}

	public GameObject SpawnUIPrefabsFromResources(string path)
	{
		return Spawn(path);
	}
	#endregion

	#region Stack
	public void PushWindow(GameObject window)
	{
		if (window != null && !windowStack.Contains(window))
			windowStack.Add(window);
	}

	public GameObject PopWindow()
	{
		windowStack.RemoveAll(w => w == null);
		if (windowStack.Count == 0)
			return null;
		GameObject top = windowStack[windowStack.Count - 1];
		windowStack.RemoveAt(windowStack.Count - 1);
		return top;
	}

	/// <summary>The name of the top item of the stack, or "" when it is empty.</summary>
	public string getItemOnStack()
	{
		windowStack.RemoveAll(w => w == null);
		return windowStack.Count == 0 ? "" : windowStack[windowStack.Count - 1].name;
	}

	/// <summary>Closes the top item.</summary>
	public void OnBackButtonPressed(bool destroy = true)
	{
		GameObject top = PopWindow();
		if (top != null && destroy)
			Destroy(top);
	}

	/// <summary>Closes the top item; with nothing left open, the main screen comes back.</summary>
	public void OnCloseButtonPressed(bool destroy = true)
	{
		// A mode that goes on (second chance, try again) is not closed: it stays in play under the popup that went.
		windowStack.RemoveAll(w => w == null);
		if (Constants.isGamePlayMode && windowStack.Count > 0 && windowStack[windowStack.Count - 1].transform.FindChild("GamePlay") != null)
			return;
		OnBackButtonPressed(destroy);
		if (windowStack.Count == 0)
			SpawnUIWindowFromResources("Prefabs/MainScreen");
	}

	public void PushScreen(string path)
	{
		GameObject screen = GameObject.Find(path.Substring(path.LastIndexOf('/') + 1));
		if (screen != null && !screenStack.Contains(screen))
			screenStack.Add(screen);
	}

	public void PopScreeen()
	{
		screenStack.RemoveAll(s => s == null);
		if (screenStack.Count > 0)
			screenStack.RemoveAt(screenStack.Count - 1);
	}

	public void DespawnUIScreen(Transform screen)
	{
		screenStack.Remove(screen.gameObject);
		Destroy(screen.gameObject);
	}
	#endregion

	#region Touch
	public void DisableTouchForDelay(float delay, bool ignoreTimeScale)
	{
		DisableTouch();
		touchLock = StartCoroutine(EnableTouchAfter(delay, ignoreTimeScale));
	}

	public void DisableTouch()
	{
		if (touchLock != null)
			StopCoroutine(touchLock);
		isTouchAvailable = false;
	}

	private IEnumerator EnableTouchAfter(float delay, bool ignoreTimeScale)
	{
		if (ignoreTimeScale)
		{
			float end = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < end)
				yield return null;
		}
		else
		{
			yield return new WaitForSeconds(delay);
		}
		isTouchAvailable = true;
	}

	/// <summary>A short swell of the touched button.</summary>
	public void AddButtonTouchEffect(Transform button)
	{
		AddButtonTouchEffect(button.gameObject, 0.2f);
	}

	public void AddButtonTouchEffect(GameObject button, float time)
	{
		Vector3 scale = button.transform.localScale;
		iTween.ScaleFrom(button, iTween.Hash("x", scale.x * 1.1f, "y", scale.y * 1.1f, "time", time, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
	}

	public void OnBtnClickSound()
	{
		if (buttonClickSound != null)
			GetComponent<AudioSource>().PlayOneShot(buttonClickSound);
	}
	#endregion

	#region Currency, messages and services
	/// <summary>Shows Constants.coins on every open coin count (objects named txt_coins) and, once the saved data is loaded, saves them.</summary>
	public void UpdateGameCurrencyFromConstans()
	{
		Coins = Constants.coins;
		if (Gamedata_Manager.mlist_modeDetails != null)
			Gamedata_Manager.setField_status("game_data", "current_currency", 1, Constants.coins, "id");
		windowStack.RemoveAll(w => w == null);
		foreach (GameObject window in windowStack)
			foreach (TextMesh text in window.GetComponentsInChildren<TextMesh>())
				if (text.name == "txt_coins")
					text.text = Constants.coins.ToString();
	}

	public void UpdateGameCurrencyFromConstans(int delta)
	{
		Constants.coins = Coins;
		UpdateGameCurrencyFromConstans();
	}

	public void setRemove_Ads_val()
	{
		RemoveAds = PlayerPrefs.GetInt("AnyInAppDone", 0);
		if (RemoveAds == 1)
			BannerAdRemove();
	}

	/// <summary>The device's alert box: printed, and kept for the host to list.</summary>
	public void ShowMessage(string msg, string title)
	{
		string line = "message: " + title + ": " + msg;
		shownMessages.Add(line);
		System.Console.WriteLine(line);
	}

	public void ShowMessage(string msg, string title, bool cancelable, string button)
	{
		ShowMessage(msg, title);
	}

	/// <summary>The popup that tells a mode is unlocked and offers to play it.</summary>
	public void ShowUnlockMessage(string msg, int level, string title)
	{
		GameObject popup = SpawnUIWindowFromResources("Prefabs/Unlock/UnlockMessage");
		popup.GetComponent<s_commonpopup>().level = level;
		popup.transform.FindChild("txt_title").GetComponent<TextMesh>().text = title;
		popup.transform.FindChild("txt_message").GetComponent<TextMesh>().text = msg;
		PushWindow(popup);
	}

	/// <summary>Too few coins: for a mode (false) the video / 24-hour / free-coins offer, in the shop (true) a plain note.</summary>
	public void ShowNotEnough_Message(bool fromShop)
	{
		PushWindow(SpawnUIWindowFromResources(fromShop ? "Prefabs/Unlock/NotEnoughCoins" : "Prefabs/Unlock/UnlockNotEnoughCoins"));
	}

	public bool isInternetAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void logFlurryEvent(string category, string eventName, string param)
	{
		Debug.Log("analytics: " + category + " / " + eventName + " / " + param);
	}

	public void BannerAdShow(float delay)
	{
		Debug.Log("ads: banner shown");
	}

	public void BannerAdRemove()
	{
		Debug.Log("ads: banner removed");
	}

	public void BannerInterAdShow(float delay)
	{
		Debug.Log("ads: house interstitial shown");
	}

	public void OpenApplicationReviewPage()
	{
		Application.OpenURL(Constants.RATE_US_URL);
	}

	public void ReleaseAllMemeory()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	#endregion
}
