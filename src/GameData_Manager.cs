/*
 * Makes sure a writable SQLite game database exists in the persistent data folder, copying it from
 * a bundled text asset on first run, and then opens one shared static connection. Half a second
 * later a coroutine loads the mode_manager rows into a static list and reads coins, character and
 * health into Constants. It then either migrates key=value pairs from older preferences once, or
 * copies best scores from the database into PlayerPrefs. The static helpers build SQL text and run
 * it on the shared connection, so the connection must be open before any of them is called. The
 * unlock methods mark a mode as unlocked in the table, update the cached list at index mode_id
 * minus one, and reset the timed-reward preferences.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;

public class Gamedata_Manager : MonoBehaviour {

	/// <summary>
	/// Shared by every static query helper. Because it is static, it is created once in
	/// DBCreateConnection and reused by later instances.
	/// </summary>
	public static SqliteConnection DB_CON;

	/// <summary>
	/// In-memory copy of mode_manager, rebuilt on each load. Code indexes it by mode_id minus one
	/// (mode 3 is element 2), which relies on the rows coming back in mode_id order starting at 1.
	/// </summary>
	public static List<modeDetails> mlist_modeDetails;

	// Use this for initialization
	void OnEnable () {
		// Runs on every enable. The copy step runs only when the file is absent, and an existing
		// connection is reused.
		AttachDatabase();
	}

	private void AttachDatabase(){
		// The file is never overwritten once it exists, so progress saved by the game persists,
		// and later changes to the bundled asset are not picked up.
		if(File.Exists(Application.persistentDataPath+"/GameData.db") == false){
			//No database exists so we'll make a copy from the read only resources

			TextAsset srcDB = Resources.Load("DataFiles/GameData") as TextAsset;
			// For a file that does not exist yet, OpenOrCreate creates it empty. The asset bytes
			// are then written one at a time.
			FileStream dstDB = new FileStream( Application.persistentDataPath+"/GameData.db",FileMode.OpenOrCreate);

			foreach(byte b in srcDB.bytes){
				dstDB.WriteByte(b);
			}
			
			dstDB.Close();
			dstDB = null;
			srcDB = null;
		}else{
			//database exists in persistent database directory
			//Do nothing
		}
		DBCreateConnection();
	}
	
	private void DBCreateConnection(){
		// A null connection is created and opened, and an existing closed one is reopened. An
		// already open connection is left as it is.
		if(DB_CON == null){
			string conndb = "URI=file:" +Application.persistentDataPath+"/GameData.db";
			
			DB_CON = new SqliteConnection(conndb);
			DB_CON.Open();
		}else if(DB_CON.State != System.Data.ConnectionState.Open){
			DB_CON.Open();
		}
		// Started on every enable, so the mode list is reloaded each time.
		StartCoroutine(get_init_Details());
	}

	IEnumerator get_init_Details(){
		yield return new WaitForSeconds(0.5f);
		mlist_modeDetails = null;
		mlist_modeDetails = new List<modeDetails>();
		
		string Query = "SELECT mode_id,mode_name,best_score,best_time,total_attempt,success_attempt,status FROM mode_manager";
		SqliteDataReader reader = ExecuteDataQuery(Query);
		while(reader.Read()){
			// The constructor argument order differs from the SELECT column order: status is
			// column 6, total_attempt 4, success_attempt 5, best_score 2 and best_time 3.
			mlist_modeDetails.Add(new modeDetails(reader.GetInt32(0),reader.GetString(1),reader.GetInt32(6),reader.GetInt32(4),reader.GetInt32(5),reader.GetInt32(2),reader.GetFloat(3)));
		}
		reader.Close();
		reader = null;
		
		// Row id 1 of game_data holds the global values such as currency and the current
		// character.
		Constants.coins = getField_status("game_data","current_currency",1);
		Constants.current_health_power = PlayerPrefs.GetInt("current_health",0);
		Constants.current_helmet_weapon = PlayerPrefs.GetInt("current_helmet",0);
		// Index 2 is mode_id 3; once that mode's status is 1 or more, the shop button on the main
		// screen is shown.
		if(mlist_modeDetails != null && mlist_modeDetails[2].status >=1 && GameObject.Find("MainScreen") != null){
			GameObject.Find("MainScreen").transform.FindChild("06_btnShop").gameObject.SetActive(true);
		}
		Constants.character = getField_status("game_data","current_character",1);
		// Health is read from the character_manager row whose id is the current character, then
		// increased by one.
		Constants.characterHealth = getField_status("character_manager","health",Constants.character)+1;
		GetOldPrefs();
	}

	private void GetChars(){
		List<string> chars = Preferences.characterStatus();

		for (int i = 0; i < chars.Count; i++) {
			Debug.LogError("character Status : " + chars[i]);
		}
	}

	private void GetOldPrefs(){
		// The flag is set before parsing, so the migration runs at most once, and only when the
		// version code is 26 or lower.
		if(PlayerPrefs.GetInt("got_oldValues",0) == 0 && Constants.CURRENTVERSIONCODE <= 26){
			PlayerPrefs.SetInt("got_oldValues",1);
			// Each entry is split on '=' into key and value. Keys are matched with Contains, and
			// the first branch that matches wins.
			List<string> oldData = Preferences.getData();
			if(oldData != null && oldData.Count > 0){
				foreach(string str in oldData){
					if(str.Split('=')[0].Contains("ADInApp")){
						if(int.Parse(str.Split('=')[1])== 1){
							PlayerPrefs.SetInt("AnyInAppDone",1);
							GameController.instance.setRemove_Ads_val();
						}
					}else if(str.Split('=')[0].Contains("SawModeUnlocked")){
						if(str.Split('=')[1].Contains("true")){
							mlist_modeDetails [1].status = 1;
							unlock_sawMode("CopyUpdated");
						}
					}else if(str.Split('=')[0].Contains("WrecklessModeUnlocked")){
						if(str.Split('=')[1].Contains("true")){
							if(mlist_modeDetails != null){
								mlist_modeDetails[2].status = 1;
							}
							
							unlock_other_mode("CopyUpdated");
						}
					}else if(str.Split('=')[0].Contains("FingooModeUnlocked")){
						if(str.Split('=')[1].Contains("true")){
							mlist_modeDetails[3].status = 1;
							unlock_fingoo_mode("CopyUpdated");
						}
					}else if(str.Split('=')[0].Contains("GuillitoneBestScore")){
						// Scores are copied only when positive. Guillitone maps to mode 1, Saw to
						// mode 2 and WreckLess to mode 3, both in PlayerPrefs and in mode_manager.
						if(int.Parse(str.Split('=')[1])>0){
							PlayerPrefs.SetInt("classicBestScore",int.Parse(str.Split('=')[1]));
							setField_status("mode_manager", "best_score", 1, int.Parse(str.Split('=')[1]), "mode_id");
						}
					}else if(str.Split('=')[0].Contains("SawBestScore")){
						if(int.Parse(str.Split('=')[1])>0){
							PlayerPrefs.SetInt("SawBestScore",int.Parse(str.Split('=')[1]));
							setField_status("mode_manager", "best_score", 2, int.Parse(str.Split('=')[1]), "mode_id");
						}
					}else if(str.Split('=')[0].Contains("WreckLessBestScore")){
						if(int.Parse(str.Split('=')[1])>0){
							PlayerPrefs.SetInt("WrecklessBestScore",int.Parse(str.Split('=')[1]));
							setField_status("mode_manager", "best_score", 3, int.Parse(str.Split('=')[1]), "mode_id");
						}
					}else if(str.Split('=')[0].Contains("TotalCoins")){
						if(int.Parse(str.Split('=')[1])>0){
							// The old coin total is added to the coins already loaded from the
							// database rather than replacing them.
							Constants.coins += int.Parse(str.Split('=')[1]);
							GameController.instance.UpdateGameCurrencyFromConstans();
						}
					}else if(str.Split('=')[0].Contains("FSSound")){
						// An old value containing "true" sets the status to 0, and anything else
						// sets it to 1. The vibrate branch below follows the same mapping.
						if(str.Split('=')[1].Contains("true")){
							Constants.SOUND_STATUS = 0;
						}else{
							Constants.SOUND_STATUS = 1;
						}
					}else if(str.Split('=')[0].Contains("FSVibrate")){
						if(str.Split('=')[1].Contains("true")){
							Constants.VIBRATE_STATUS = 0;
						}else{
							Constants.VIBRATE_STATUS = 1;
						}
					}else if(str.Split('=')[0].Contains("LevalCheckRF")){
						if(int.Parse(str.Split('=')[1]) == 1){
							// LevalCheckRF unlocks mode 5 (index 4), TF unlocks mode 6 and BAK
							// unlocks mode 7, through the component on the UI camera.
							mlist_modeDetails[4].status = 1;
							GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("CopyUpdated",5);
						}
					}else if(str.Split('=')[0].Contains("LevalCheckBAK")){
						if(int.Parse(str.Split('=')[1]) == 1){
							mlist_modeDetails[6].status = 1;
							GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("CopyUpdated", 7);
						}
					}else if(str.Split('=')[0].Contains("LevalCheckTF")){
						if(int.Parse(str.Split('=')[1]) == 1){
							mlist_modeDetails[5].status = 1;
							GameController.instance.UICamera.GetComponent<Gamedata_Manager>().Unlock_fingoo_subMode("CopyUpdated", 6);
						}
					}else if(str.Split('=')[0].Contains("HelmetStatus")){
						string strPowerStatus = str.Split('=')[1];

						char[] pwrstates = strPowerStatus.ToCharArray();

						// Reads the first four characters; the last position holding '2' wins. For
						// example, "2020" sets helmet 3 (i = 2).
						for(int i=0; i<=3; i++){
							if(pwrstates[i] == '2'){
								Constants.current_helmet_weapon = (i+1);
							}
						}
					}
				}
			}
		}else{
			// Without migration, the database is treated as the source and its best scores and
			// remove_ads flag are copied into PlayerPrefs.
			PlayerPrefs.SetInt("classicBestScore",getField_status("mode_manager", "best_score",1));
			PlayerPrefs.SetInt("SawBestScore",getField_status("mode_manager", "best_score",2));
			PlayerPrefs.SetInt("WrecklessBestScore",getField_status("mode_manager", "best_score",3));
			PlayerPrefs.SetInt("AnyInAppDone",getField_status("game_data","remove_ads",1));

		}
		if(GameObject.Find("MainScreen") != null){
			// Runs after either branch so the main screen reflects the unlocks.
			GameObject.Find("MainScreen").GetComponent<MainScreen>().UnlockAll();
		}
	}

	void OnApplicationQuit(){
		DB_CON.Dispose();
		DB_CON.Close();
	}


	/// <summary>
	/// Returns the affected-row count. The using declaration disposes the command when the method
	/// ends.
	/// </summary>
	public static int ExecuteNonDataQuery(string DataQuery){
		using SqliteCommand cmd = new SqliteCommand(DataQuery,DB_CON);
		return cmd.ExecuteNonQuery();
	}
	/// <summary>
	/// Used by the unlock methods so that text values such as unlocked_type and the date are bound
	/// as parameters rather than spliced into the SQL.
	/// </summary>
	private static int ExecuteNonDataQuery(string DataQuery, params SqliteParameter[] parameters){
		using SqliteCommand cmd = new SqliteCommand(DataQuery,DB_CON);
		foreach(SqliteParameter parameter in parameters){
			cmd.Parameters.Add(parameter);
		}
		return cmd.ExecuteNonQuery();
	}
	/// <summary>
	/// The caller must close the returned reader, as getField_status does.
	/// </summary>
	public static SqliteDataReader ExecuteDataQuery( string DataQuery ){
		SqliteCommand cmd = new SqliteCommand(DataQuery,DB_CON);
		return cmd.ExecuteReader();
	}
	
	//Used for getting only 1 type of data from database 
	public static int getField_status(string Table_name, string Field_name, int id){
		// Filters on a column named id. With no matching row the result is 0, and with several
		// rows the last one read wins.
		string Query = "select "+Field_name+" From "+Table_name+" where id = "+id;
		SqliteDataReader reader = ExecuteDataQuery(Query);
		int my_num = 0;
		while(reader.Read()){
			my_num = reader.GetInt32(0);
		}
		reader.Close();
		reader = null;
		return my_num;
	}
	
	/// <summary>
	/// Same query and same result rules as getField_status.
	/// </summary>
	public static int getModeStatus(string Table_name, string Field_name, int id){
		string Query = "select "+Field_name+" From "+Table_name+" where id = "+id;
		SqliteDataReader reader = ExecuteDataQuery(Query);
		int my_num = 0;
		while(reader.Read()){
			my_num = reader.GetInt32(0);
		}
		reader.Close();
		reader = null;
		return my_num;
	}

	public static void setCurrentPowerStatus(int type, int status, int power_id){
		string updateQuery = "UPDATE power_manager SET status = "+status+" Where power_id = "+power_id+" AND type = "+type+"";
		ExecuteNonDataQuery(updateQuery);
	}

	/// <summary>
	/// Increments the value by reading it and writing it back. A missing row reads as 0, so the
	/// UPDATE writes 1 but matches nothing.
	/// </summary>
	public static void setCurrentWeapon_usedStatus(int type, int power_id){
		string getquery = "Select used_count FROM power_manager Where power_id = "+power_id+" AND type = "+type+"";
		SqliteDataReader reader = ExecuteDataQuery(getquery);
		int usedvalue = 0;
		while(reader.Read()){
			usedvalue = reader.GetInt32(0);
		}
		reader.Close();
		reader = null;
		usedvalue++;
		getquery = "";
		getquery = "UPDATE power_manager SET used_count = "+usedvalue+" Where power_id = "+power_id+" AND type = "+type+"";
		ExecuteNonDataQuery(getquery);

	}
	
	public static void setField_status(string Table_name, string Field_name, int id, int value, string id_name){
		// Unlike the getters, the key column name is passed in; mode_manager uses mode_id.
		string updateQuery = "UPDATE "+Table_name+" SET "+Field_name+" = "+value+" where "+id_name+" = "+id;
		ExecuteNonDataQuery(updateQuery);
	}
	
	public void unlock_other_mode(string result_type){
		int tempid = 3;
		// Mode 3 is fixed. unlocked_type stores result_type, and date_unlocked stores today's
		// short date in the current culture's format.
		string updateQuery = "UPDATE mode_manager SET status = 1,unlocked_type = @unlocked_type,date_unlocked = @date_unlocked WHERE mode_id = "+tempid+"";
		ExecuteNonDataQuery(updateQuery, new SqliteParameter("@unlocked_type", result_type), new SqliteParameter("@date_unlocked", DateTime.Now.ToShortDateString()));

		// Result types containing "FB_" also set a preference flag and log an event.
		if(result_type.Contains("FB_")){
			PlayerPrefs.SetInt("unlocked_other_mode_by_FB", 1);
			GameController.logFlurryEvent("Game_Play_Modes", "3_Unlock_Other_Modes", "Facebook");
		}
		if(GameObject.Find("MainScreen") != null){
			GameObject.Find("MainScreen").transform.FindChild("06_btnShop").gameObject.SetActive(true);
		}
		if(mlist_modeDetails != null){
			mlist_modeDetails[tempid - 1].status = 1;
		}

		handlingModeUnlock();
	}
	public void Unlock_fingoo_subMode(string result_type, int mode_id){
		string updateQuery = "UPDATE mode_manager SET status = 1,unlocked_type = @unlocked_type,date_unlocked = @date_unlocked WHERE mode_id = "+mode_id+"";
		ExecuteNonDataQuery(updateQuery, new SqliteParameter("@unlocked_type", result_type), new SqliteParameter("@date_unlocked", DateTime.Now.ToShortDateString()));
		// Only "FB_" sets the preference flag, but both "FB_" and "TW_" log the share event.
		if(result_type.Contains("FB_")){
			PlayerPrefs.SetInt("unlocked_other_mode_by_FB", 1);
		}
		if(result_type.Contains("FB_") || result_type.Contains("TW_")){
			GameController.logFlurryEvent("Game_Play_Modes", "4_Unlock_Play_With_Fingoo", "FB-Twitter Share");
		}
		if(mlist_modeDetails != null){
			// For example, mode_id 5 updates index 4.
			mlist_modeDetails[mode_id - 1].status = 1;
		}
		
		handlingModeUnlock();
	}
	
	public void unlock_sawMode(string result_type){
		int tempid = 2;

		string updateQuery = "UPDATE mode_manager SET status = 1,unlocked_type = @unlocked_type,date_unlocked = @date_unlocked WHERE mode_id = "+tempid+"";
		ExecuteNonDataQuery(updateQuery, new SqliteParameter("@unlocked_type", result_type), new SqliteParameter("@date_unlocked", DateTime.Now.ToShortDateString()));
		// The database is always updated, but the achievement is reported only while the cached
		// status is still locked, so repeat unlocks do not report it again.
		if(mlist_modeDetails != null && mlist_modeDetails[tempid - 1].status <= 0){
			mlist_modeDetails[tempid - 1].status = 1;
			PlayGameServices.unlockAchievement ("YOUR_SAW_MODE_ACHIEVEMENT_ID",true);
		}
		// GameObject.Find returns null when the object is absent, and the implicit bool conversion
		// skips the call.
		if(GameObject.Find("mode_selection_classic")){
			GameObject.Find("mode_selection_classic").GetComponent<s_selectClassicMode>().SawMode_Unlock();
		}

		handlingModeUnlock();
	}
	public void unlock_fingoo_mode(string result_type){
		int tempid = 4;
		string updateQuery = "UPDATE mode_manager SET status = 1,unlocked_type = @unlocked_type,date_unlocked = @date_unlocked WHERE mode_id = "+tempid+"";
		ExecuteNonDataQuery(updateQuery, new SqliteParameter("@unlocked_type", result_type), new SqliteParameter("@date_unlocked", DateTime.Now.ToShortDateString()));
		if(mlist_modeDetails != null){
			mlist_modeDetails [tempid - 1].status = 1;
		}

		handlingModeUnlock();
	}

	public void handlingModeUnlock(){
		// Every unlock path ends here, clearing the timed-mode flag and timestamp before the
		// notification plugin rechecks its reward data.
		PlayerPrefs.SetInt("24HoursMode",0);
		PlayerPrefs.SetString("TimeStamp","0");
		LocalNotificationPlugin.checkStartedFromNotification();
		LocalNotificationPlugin.getRewardData ();
	}

}
/// <summary>
/// A mutable row of mode_manager. The constructor takes (id, name, status, total, success, best,
/// bestTime), an order that differs from the query's column order.
/// </summary>
public class modeDetails
{
	public modeDetails(int _mode_id, string _mode_name, int _status, int _total_attempt, int _success_attempt, int _best, float _bestTime)
	{
		mode_id			= _mode_id;
		mode_name		= _mode_name;
		status			= _status;
		total_attempt	= _total_attempt;
		success_attempt	= _success_attempt;
		best			= _best;
		bestTime		= _bestTime;
	}
	public int	 	mode_id			{ get; set; }
	public string 	mode_name		{ get; set; }
	public int		status			{ get; set; }
	public int		total_attempt	{ get; set; }
	public int		success_attempt	{ get; set; }
	public int		best			{ get; set; }
	public float	bestTime		{ get; set; }
}
