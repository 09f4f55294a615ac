/*
 * Starts one of seven game modes from a mode number: it destroys the window returned by PopWindow
 * when a MainScreen object exists, stores the number in Constants.GAMEMODETYPE, marks gameplay as
 * active, logs an analytics event and pushes that mode's prefab as the new window. SecondChance
 * switches on the same numbers 1 to 7 to find the running mode.
 */
using UnityEngine;

public class Levelmanager : MonoBehaviour
{
	public static bool isLeaderboardCalled = false;
	public static int Counter;
	
	public static void startLevel(int levelMode)
	{

	


		// The pop runs only when an object named MainScreen exists. Starting from any other screen
		// leaves the window stack as it is before the mode window is pushed.
		if(GameObject.Find("MainScreen") != null)
		{
				Destroy (GameController.instance.PopWindow());
				
			
			
		}

		// Each branch pairs a number with a prefab path under Resources. For example, 3 loads
		// Prefabs/OtherModes/WrecklessMode. A number outside 1 to 7 spawns nothing and leaves
		// GAMEMODETYPE and isGamePlayMode unchanged.
		if (levelMode == 1) {

		
	
			Constants.GAMEMODETYPE = 1;
			Constants.isGamePlayMode = true;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Classic_Game_Guillotine_Mode");
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/Classic/Guillitone"));
			
		} else if (levelMode == 2) {
		
		
			Constants.GAMEMODETYPE = 2;
			Constants.isGamePlayMode = true;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Classic_Game_Saw_Mode");
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/Classic/SawMode"));
		} else if (levelMode == 3) {
			
		
			Constants.GAMEMODETYPE = 3;
			Constants.isGamePlayMode = true;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Other_Modes_Wreckless_Mode");
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/OtherModes/WrecklessMode"));
		} else if (levelMode == 4) {
		
			Constants.GAMEMODETYPE = 4;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Other_Modes_Play_With_Fingoo_Survival_Mode");
			Constants.isGamePlayMode = true;
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/OtherModes/SurvivalMode"));
		} else if(levelMode == 5){
		


			Constants.GAMEMODETYPE = 5;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Other_Modes_Play_With_Fingoo_Rapid_Force_Mode");
			Constants.isGamePlayMode = true;
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/OtherModes/RapidFireMode"));
		}else if (levelMode == 6) {


			Constants.GAMEMODETYPE = 6;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Other_Modes_Play_With_Fingoo_Transformer_Mode");
			Constants.isGamePlayMode = true;
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/OtherModes/TransFormerMode"));
		}else if (levelMode == 7) {


			Constants.GAMEMODETYPE = 7;
			GameController.logFlurryEvent("Game_Play_Modes", "1_Game_Modes", "Other_Modes_Play_With_Fingoo_Be_A_Killer_Mode");
			Constants.isGamePlayMode = true;
			GameController.instance.PushWindow (GameController.instance.SpawnUIWindowFromResources ("Prefabs/OtherModes/BeAKillerMode"));
		}
		// Both of these are set on every call, including one with an unmatched mode number.
		isLeaderboardCalled = true;
		
		Counter = 0;


	}
}
