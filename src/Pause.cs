/*
 * Pause window for the gameplay modes. Enabling it pauses the active mode's music, sets
 * Time.timeScale to 0 and raises GameController's shared isGamePaused flag; disabling it undoes
 * all three, checking the modes in the same order. The close button takes the player to the main
 * menu by popping the mode screen, spawning and pushing MainScreen, sliding the two screens apart
 * and despawning the old one. Resume hands off to GameController.OnCloseButtonPressed and restores
 * nothing itself; that happens only in OnDisable. The active mode is always read from the static
 * GamePlayController.CurrentGameMode.
 */
using UnityEngine;
using UnityEngine.UI;


public class Pause : MonoBehaviour {

    /// <summary>
    /// The mode's music is paused under the music setting, the same one OnDisable resumes it
    /// under.
    /// </summary>
    void OnEnable() {

        if (GameController.instance.isMusicEnabled) {
            // The branch follows CurrentGameMode; a mode not listed here pauses no audio but still
            // gets the time freeze below. The AudioSource is taken from the mode singleton's own
            // transform, and unlike OnDisable no instance check is made, so the active mode's
            // instance must exist whenever this window opens.
            if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
                GamePlay_Guillition.instance.transform.GetComponent<AudioSource>().Pause();
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
                GamePlay_Saw.instance.transform.GetComponent<AudioSource>().Pause();
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
                GamePlay_WrecklessMode.instance.transform.GetComponent<AudioSource>().Pause();
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
                GamePlay_Survival.instance.transform.GetComponent<AudioSource>().Pause();
            }
            else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
                GamePlay_RapidForce.instance.transform.GetComponent<AudioSource>().Pause();
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
                GamePlay_Transformer.instance.transform.GetComponent<AudioSource>().Pause();
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
                GamePlay_BeaKiller.instance.transform.GetComponent<AudioSource>().Pause();
            }

        }
        // With timeScale 0, scaled deltaTime is zero and WaitForSeconds coroutines stall, so
        // gameplay stops; this is why the tweens in OnCloseClick pass ignoretimescale.
        Time.timeScale = 0;
        // Help_Wreckless writes the same flag, setting it on enable and clearing it on disable.
        GameController.instance.isGamePaused = true;

    }

    void OnDisable() {

        // Here each mode's instance is tested first, so no unpause is attempted once that mode's
        // object is gone or destroyed; Unity's object truth test is false in both cases.
        if (GameController.instance.isMusicEnabled) {
            if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {
                if (GamePlay_Guillition.instance) {
                    // UnPause goes on from where Pause left the clip.
                    GamePlay_Guillition.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {
                if (GamePlay_Saw.instance) {
                    GamePlay_Saw.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {
                if (GamePlay_WrecklessMode.instance) {
                    GamePlay_WrecklessMode.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {
                if (GamePlay_Survival.instance) {
                    GamePlay_Survival.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {
                if (GamePlay_RapidForce.instance) {
                    GamePlay_RapidForce.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {
                if (GamePlay_Transformer.instance) {
                    GamePlay_Transformer.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {
                if (GamePlay_BeaKiller.instance) {
                    GamePlay_BeaKiller.instance.transform.GetComponent<AudioSource>().UnPause();
                }
            }
        }
        // Time is set back to exactly 1, not to whatever scale was in use before the pause.
        Time.timeScale = 1;
        GameController.instance.isGamePaused = false;
    }
    /// <summary>
    /// Leaves the game for the main menu: closes the pause window, swaps the current mode's screen
    /// for MainScreen with a slide, then despawns the old screen.
    /// </summary>
    public void OnCloseClick() {
        // The whole exit runs only while GameController reports touch available.
        // OnCloseButtonPressed and DisableTouchForDelay are both called before any screen work,
        // with a 0.5 second delay passed along.
        if (GameController.instance.isTouchAvailable) {
            GameController.instance.OnCloseButtonPressed(true);
            GameController.instance.DisableTouchForDelay(0.5f, true);

            // Guillotine mode can be on either of two screens: GUI_Guillotine is looked for first,
            // and GamePlay_Guillition only when it is absent. GameObject.Find matches active
            // objects by name, so an inactive screen counts as missing.
            if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.GUILLITION_MODE) {

                if (GameObject.Find("GUI_Guillotine") != null) {
                    // Pop before push keeps the screen stack holding one entry for the outgoing
                    // screen and one for MainScreen.
                    GameController.instance.PopScreeen();
                    // The returned MainScreen object is kept only for the MoveFrom tween; the
                    // screen stack receives the prefab path through PushScreen.
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GUI_Guillotine");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    // The outgoing screen moves to x -6.7 while MoveFrom starts MainScreen at x
                    // 6.7 and brings it back to where it spawned, giving a right-to-left swap. A
                    // time of 0.01 makes the slide nearly instant, and ignoretimescale lets both
                    // tweens run even while timeScale is 0.
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    // The outgoing screen is handed to GameController for despawning right after
                    // its tween starts, not destroyed here.
                    GameController.instance.DespawnUIScreen(GameObject.Find("GUI_Guillotine").transform);
                } else {

                    if (GameObject.Find("GamePlay_Guillition") != null) {
                        GameController.instance.PopScreeen();
                        GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                        GameObject modeScreen = GameObject.Find("GamePlay_Guillition");
                        GameController.instance.PushScreen("Prefabs/MainScreen");
                        iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                        iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    }
                    GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Guillition").transform);
                }

            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SAW_MODE) {

                // Every other mode repeats the guillotine steps: pop, spawn MainScreen, push its
                // path, slide the two screens and despawn; only the searched screen name differs.
                if (GameObject.Find("GamePlay_Saw") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_Saw");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Saw").transform);

            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.SURVIVAL_MODE) {

                if (GameObject.Find("GamePlay_Survival") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_Survival");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Survival").transform);

            }
            else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.RAPIDFORECE_MODE) {

                if (GameObject.Find("GamePlay_RapidForce") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_RapidForce");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_RapidForce").transform);

            }
            else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.TRANSFORMER_MODE) {

                if (GameObject.Find("GamePlay_Transformer") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_Transformer");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_Transformer").transform);

            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.BE_A_KILLER_MODE) {

                if (GameObject.Find("GamePlay_BeaKiller") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_BeaKiller");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_BeaKiller").transform);

            } else if (GamePlayController.CurrentGameMode == GamePlayController.GameMode.WRECKLESS_MODE) {

                // Wreckless mode is checked last here but third in OnEnable and OnDisable; since
                // only one mode is current, the order does not change which branch runs.
                if (GameObject.Find("GamePlay_WrecklessMode") != null) {
                    GameController.instance.PopScreeen();
                    GameObject mainScreen = GameController.instance.SpawnUIScreenFromResources("Prefabs/MainScreen", true);
                    GameObject modeScreen = GameObject.Find("GamePlay_WrecklessMode");
                    GameController.instance.PushScreen("Prefabs/MainScreen");
                    iTween.MoveTo(modeScreen, iTween.Hash("x", -6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                    iTween.MoveFrom(mainScreen, iTween.Hash("x", 6.7f, "time", 0.01f, "easeType", iTween.EaseType.easeInBack, "ignoretimescale", true));
                }
                GameController.instance.DespawnUIScreen(GameObject.Find("GamePlay_WrecklessMode").transform);

            }

        }
    }


    /// <summary>
    /// Resume only calls OnCloseButtonPressed(true), without the isTouchAvailable gate that
    /// OnCloseClick uses; music, timeScale and the paused flag are restored in OnDisable, not here.
    /// </summary>
    public void OnResumeClick() {
        GameController.instance.OnCloseButtonPressed(true);
    }
}
