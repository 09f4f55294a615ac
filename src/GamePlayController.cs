using UnityEngine;

/// <summary>
/// The state of the round being played: the current mode, the player's character, helmet and health
/// power, and the score and vibration helpers the modes share.
/// </summary>
public class GamePlayController : MonoBehaviour {

	public enum GameMode {
		GUILLITION_MODE = 1,
		SAW_MODE,
		WRECKLESS_MODE,
		SURVIVAL_MODE,
		RAPIDFORECE_MODE,
		TRANSFORMER_MODE,
		BE_A_KILLER_MODE
	}

	public static GameMode CurrentGameMode = GameMode.GUILLITION_MODE;

	static GamePlayController _instance;
	// Made on first use when the scene holds none.
	public static GamePlayController instance {
		get {
			if (_instance == null) {
				GameObject obj = new GameObject("GamePlayController");
				_instance = obj.AddComponent<GamePlayController>();
				DontDestroyOnLoad(obj);
			}
			return _instance;
		}
	}

	public int currentcharacter;
	public int currenrCharacterHealth;
	public int current_helmet_weapon;
	public int helmetHealth;
	public int current_health_power;
	public float survival_dealy = Constants.survival_dealy;

	void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	public void vibrate()
	{
		Constants.vibrate();
	}

	public int calculateScore(float bladeSpeed)
	{
		return Constants.calculateScore(bladeSpeed);
	}

	public int calculateWrecklessScore(float bladeSpeed)
	{
		return Constants.calculateWrecklessScore(bladeSpeed);
	}

	public void SetWidth(RectTransform rectTransform, float width)
	{
		rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
	}

	public void SetHeight(RectTransform rectTransform, float height)
	{
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
	}
}
