using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class GamePlayBackgroundUpdator : MonoBehaviour {
	/// <summary>
	/// We will modify the background by using levelNo and will use different backgrounds.
	/// </summary>
	void Awake()
	{
		int level = 1;

		int backgroundid = 0;
		// If LevelNo does not parse, backgroundid stays 0 and is clamped to 1.
		if (int.TryParse(Constants.LevelNo,out level)) {
			// Ten levels per background, for example level 25 gives 3, and 40 and up clamp to 5.
			backgroundid = (level / 10) + 1;
		}
		backgroundid = Mathf.Clamp (backgroundid, 1, 5);


		// Background 1 is the sprite already set, so nothing is loaded for it.
		if (backgroundid>1) {
			Sprite background=Resources.Load<Sprite>("GamePlayBackgrounds/background-"+backgroundid);
				GetComponent<SpriteRenderer> ().sprite = background;
		}
	}
}
