using UnityEngine;

/// <summary>
/// The hub screen, at the bottom of the screen stack: it opens the mode pickers, the shop, the
/// settings and the leaderboard, and shows the coin count.
/// </summary>
public class MainScreen : MonoBehaviour
{
	public static MainScreen instance;
	// The lock over mode 3 and its status, as GameDataManager sets them once mode 3 is unlocked.
	public GameObject FunLock;
	public int FunModeStatus;
	public GameObject SelectLanguageFlag;

	private bool allowClick = true;
	private float buttonEffectTime = 0.5f;

	void Awake()
	{
		instance = this;
		GameController.instance.PushWindow(gameObject);
	}

	void OnEnable()
	{
		Gesture.onTouchDownE += onTouchDownE;
		Gesture.onMouse1DownE += onTouchDownE;
	}

	void OnDisable()
	{
		Gesture.onTouchDownE -= onTouchDownE;
		Gesture.onMouse1DownE -= onTouchDownE;
	}

	void Start()
	{
		UnlockAll();
	}

	/// <summary>Brings the screen in line with the saved data: the shop opens once mode 3 is unlocked.</summary>
	public void UnlockAll()
	{
		bool funUnlocked = Gamedata_Manager.mlist_modeDetails != null && Gamedata_Manager.mlist_modeDetails[2].status >= 1;
		transform.FindChild("06_btnShop").gameObject.SetActive(funUnlocked);
		if (FunLock != null)
			FunLock.SetActive(!funUnlocked);
		GameController.instance.UpdateGameCurrencyFromConstans();
	}

	public void disable_Click()
	{
		allowClick = false;
	}

	public void Enable_Click()
	{
		allowClick = true;
	}

	private void Open(Transform button, string path)
	{
		if (Constants.SOUND_STATUS == 0)
			GameController.instance.OnBtnClickSound();
		GameController.instance.AddButtonTouchEffect(button.gameObject, buttonEffectTime);
		GameController.instance.DisableTouchForDelay(1f, true);
		if (path != null)
			GameController.instance.PushWindow(GameController.instance.SpawnUIWindowFromResources(path));
	}

	void onTouchDownE(Vector2 pos)
	{
		Ray ray = GameController.instance.UICamera.ScreenPointToRay(pos);
		RaycastHit hit;
		if (!allowClick || !GameController.instance.isTouchAvailable || !Physics.Raycast(ray, out hit, 20f) || GameController.instance.getItemOnStack() != name)
			return;
		switch (hit.transform.name)
		{
			case "01_btnClassic":
				Open(hit.transform, "Prefabs/mode_selection/mode_selection_classic");
				break;
			case "02_btnOther":
				Open(hit.transform, "Prefabs/mode_selection/mode_selection_other");
				break;
			case "06_btnShop":
				Open(hit.transform, "Prefabs/Shopscreen/Shopscreen");
				break;
			case "07_btnSettings":
				Open(hit.transform, "Prefabs/setting_screen");
				break;
			case "00_btn":
				// Signed out, the leaderboard button asks to sign in first.
				if (PlayGameServices.isSignedIn())
				{
					Open(hit.transform, null);
					PlayGameServices.showLeaderboards();
				}
				else
				{
					Open(hit.transform, "Prefabs/mode_selection/google_login");
				}
				break;
		}
	}
}
