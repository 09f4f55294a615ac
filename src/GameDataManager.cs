using UnityEngine;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Text;
using Mono.Data.Sqlite;
using System.IO;
using System.Linq;

public class GameDataManager : MonoBehaviour {

    public static SqliteConnection DB_CON;

    public static XDocument xdoc_levelData;
    public static XDocument xdoc_gameData; 

    [HideInInspector]
    public string level_XML_Name = "LevelData.dat";
    [HideInInspector]
    public string DATA_XML_Name = "GameData.dat";

    public List<LB_LevelScore> lbLevelScore;

    [HideInInspector]
    public float fps;
    public static GameDataManager instance;

    void Update()
    {
        fps = 1.0f / Time.smoothDeltaTime;
    }

  
    void Awake() 
	{
		if (instance == null)
			instance = this;
		else
		{
			Destroy (gameObject);
			return;
		}
		
		Parse_DataFiles ();

        if (PlayerPrefs.GetInt("dbDataRead", 0) == 0)
        {
            PlayerPrefs.SetInt("dbDataRead", 1);
            AttachDatabase();
        }
				
	}

    private void AttachDatabase()
    {
        if (File.Exists(Application.persistentDataPath + "/GameData.db"))
        {
            DBCreateConnection();
        }

    }

    private void DBCreateConnection()
    {
        if (DB_CON == null)
        {
            string connectionString = "URI=file:" + Application.persistentDataPath + "/GameData.db";
            DB_CON = new SqliteConnection(connectionString);
            DB_CON.Open();
        }
        else
        {
            if (DB_CON.State != ConnectionState.Open)
                DB_CON.Open();
        }
        StartCoroutine(get_init_Details());
    }

    void Parse_DataFiles()
    {
        //---level---
        if (XMLParser.fileExists(level_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
        }
        else
        {
            xdoc_levelData = XMLParser.ParseXML("Xmls/Data_xml/LevelData", XMLParser.FileLocation.ApplicationResource, false);
            XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);
            xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
        }

        //---game---
        if (XMLParser.fileExists(DATA_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_gameData = XMLParser.ParseXML(DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true);
        }
        else
        {
            xdoc_gameData = XMLParser.ParseXML("Xmls/Data_xml/GameData", XMLParser.FileLocation.ApplicationResource, false);
            XMLParser.SaveXML(xdoc_gameData, DATA_XML_Name, true);
            xdoc_gameData = XMLParser.ParseXML(DATA_XML_Name, XMLParser.FileLocation.PersistantResource, true);
        }

        //blade data
        int count = xdoc_levelData.Descendants("blade").Count();

        if (count == 0)
        {
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "1"), new XAttribute("name", "Regular"), new XAttribute("status", "2"), new XAttribute("barfillCoins", "0"), new XAttribute("unlockValue", "0"), new XAttribute("checkPoints", string.Empty), new XAttribute("checkPointsCoins", string.Empty), new XAttribute("unlockType","Active")));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "2"), new XAttribute("name", "Bronze"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "3"), new XAttribute("unlockValue", "35"), new XAttribute("checkPoints", "2"), new XAttribute("checkPointsCoins", "2"), new XAttribute("unlockType", string.Empty)));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "3"), new XAttribute("name", "Silver"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "30"), new XAttribute("unlockValue", "350"), new XAttribute("checkPoints", "15"), new XAttribute("checkPointsCoins", "15"), new XAttribute("unlockType", string.Empty)));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "4"), new XAttribute("name", "Golden"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "150"), new XAttribute("unlockValue", "1750"), new XAttribute("checkPoints", "50,100"), new XAttribute("checkPointsCoins", "50,50"), new XAttribute("unlockType", string.Empty)));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "5"), new XAttribute("name", "Zombie"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "300"), new XAttribute("unlockValue", "3500"), new XAttribute("checkPoints", "100,200"), new XAttribute("checkPointsCoins", "100,100"), new XAttribute("unlockType", string.Empty)));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "6"), new XAttribute("name", "Robot"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "900"), new XAttribute("unlockValue", "10500"), new XAttribute("checkPoints", "150,450,750"), new XAttribute("checkPointsCoins", "125,175,200"), new XAttribute("unlockType", string.Empty)));
            xdoc_levelData.Root.Add(new XElement("blade", new XAttribute("id", "7"), new XAttribute("name", "Diamond"), new XAttribute("status", "0"), new XAttribute("barfillCoins", "1500"), new XAttribute("unlockValue", "17500"), new XAttribute("checkPoints", "250,750,1250"), new XAttribute("checkPointsCoins", "150,350,500"), new XAttribute("unlockType", string.Empty)));
           

            XMLParser.SaveXML(xdoc_levelData, level_XML_Name,true);
        }       

        //health
        setGameDataHealthField(1, "750");
        setGameDataHealthField(2, "1500");
        setGameDataHealthField(3, "3000");
        setGameDataHealthField(4, "5000");

        //weapon
        setGameDataWeaponField(1, "500");
        setGameDataWeaponField(2, "1500");
        setGameDataWeaponField(3, "3000");
        setGameDataWeaponField(4, "5000");

        //character
        setGameDataCharField(2, "5000");
        setGameDataCharField(3, "5000");
        setGameDataCharField(4, "4000");
        setGameDataCharField(5, "4000");
        setGameDataCharField(6, "4500");
        setGameDataCharField(7, "3000");
        setGameDataCharField(8, "3500");
        setGameDataCharField(9, "4000");
        setGameDataCharField(10, "2500");
        setGameDataCharField(11, "2500");
        setGameDataCharField(12, "3000");
        setGameDataCharField(13, "3000");
        setGameDataCharField(14, "2500");
        setGameDataCharField(15, "1500");
        setGameDataCharField(16, "2000");
        setGameDataCharField(17, "2500");
        setGameDataCharField(18, "1500");
        setGameDataCharField(19, "1500");
        setGameDataCharField(20, "1000");
        setGameDataCharField(21, "1500");

        Invoke("Init_GameData", 0.1f); 
       
    }

    IEnumerator get_init_Details()
    {
        yield return new WaitForSeconds(0.5f);
        getField_character_manager("character_manager");
        getField_game_data("game_data");
        getField_mode_manager("mode_manager");
        getField_power_manager("power_manager");
        DB_CON.Close();

        PlayerPrefs.SetInt("current_helmet", PlayerPrefs.GetInt("current_helmet", 0));
        PlayerPrefs.SetInt("current_health", PlayerPrefs.GetInt("current_health", 0));
        PlayerPrefs.SetInt("AnyInAppDone", PlayerPrefs.GetInt("AnyInAppDone", 0));
        PlayerPrefs.SetInt("RemoveAds", PlayerPrefs.GetInt("AnyInAppDone", 0));
        GameController.RemoveAds = PlayerPrefs.GetInt("AnyInAppDone", 0);
        PlayerPrefs.SetInt("RateUsDone", PlayerPrefs.GetInt("rateus_done", 0));
        PlayerPrefs.SetInt("isTwitterPost", PlayerPrefs.GetInt("Twitter_Tweet_mode", 0));
        PlayerPrefs.SetInt("isTwitterFollowUs", PlayerPrefs.GetInt("Twitter_Twitter_Follow_mode", 0));

        PlayerPrefs.SetInt("classicBestScore",PlayerPrefs.GetInt("classicBestScore", 0));
        PlayerPrefs.SetInt("SawBestScore",PlayerPrefs.GetInt("SawBestScore", 0));
        PlayerPrefs.SetInt("SurvivalBestScore",PlayerPrefs.GetInt("SurvivalBestScore", 0));
        PlayerPrefs.SetInt("RapidForceBestScore",PlayerPrefs.GetInt("RapidFireBestScore", 0));
        PlayerPrefs.SetInt("TransformerBestScore",PlayerPrefs.GetInt("TransformerBestScore", 0));
        PlayerPrefs.SetInt("BeaKillerBestScore",PlayerPrefs.GetInt("BeAKillerBestScore", 0));
        PlayerPrefs.SetInt("WrecklessBestScore",PlayerPrefs.GetInt("WrecklessBestScore", 0));

        Invoke("Init_GameData", 0.1f);

    }

    public static void getField_character_manager(string Table_name)
    {
        string DataQuery = "select * From " + Table_name;

        SqliteDataReader sqlite_reader = ExecuteDataQuery(DataQuery);

        int charId = 0;
        int charCount = 0;

        while (sqlite_reader.Read())
        {
            charId = sqlite_reader.GetInt32(0);
            charCount = sqlite_reader.GetInt32(4);

            instance.setPowerCount("Character", charId, charCount);
        }
        sqlite_reader.Close();
        sqlite_reader = null;
    }

    public static void getField_game_data(string Table_name)
    {
        string DataQuery = "select * From " + Table_name;

        SqliteDataReader sqlite_reader = ExecuteDataQuery(DataQuery);

        int val = 0;
        int coin = 0;
        int currentCharecter = 0;
        int remAds = 0;


        while (sqlite_reader.Read())
        {
            val = sqlite_reader.GetInt32(0);
            coin = sqlite_reader.GetInt32(1);
            currentCharecter = sqlite_reader.GetInt32(2);
            remAds = PlayerPrefs.GetInt("AnyInAppDone", 0);
            GameController.RemoveAds = remAds;
            GameController.Coins = GameController.Coins + coin;
            GameController.instance.UpdateGameCurrencyFromConstans(0);
           
            instance.setGameDataField("currentCharecter", currentCharecter.ToString());
            instance.setGameDataField("RemoveAds", remAds.ToString());
        }
        sqlite_reader.Close();
        sqlite_reader = null;
    }

    public static void getField_mode_manager(string Table_name)
    {
        string DataQuery = "select * From " + Table_name;

        SqliteDataReader sqlite_reader = ExecuteDataQuery(DataQuery);

        int id = 0;
        int bestScore = 0;
        float BestTime = 0;
        int totalAtempt = 0;
        int successAtempt = 0;
        int status = 0;
         
        while (sqlite_reader.Read())
        {
            id = sqlite_reader.GetInt32(0);
            bestScore = sqlite_reader.GetInt32(3);
            BestTime = sqlite_reader.GetFloat(4);
            totalAtempt = sqlite_reader.GetInt32(5);
            successAtempt = sqlite_reader.GetInt32(6);
            status = sqlite_reader.GetInt32(7);

           instance.setlevelDataField("bestScore", id, bestScore);
            instance.setlevelDataField("BestTime", id, BestTime);
            instance.setlevelDataField("totalAtempt", id, totalAtempt);
            instance.setlevelDataField("successAtempt", id, successAtempt);
            instance.setlevelDataField("status", id, status);

            if (id == 3 && MainScreen.instance)
            {
                MainScreen.instance.FunLock.SetActive(false);
                MainScreen.instance.FunModeStatus = 1;
            }


            if (sqlite_reader[8].ToString().Length > 0)
            {
                string Unlocktype = (string)sqlite_reader[8];
                instance.setlevelDataField("unlockType", id, Unlocktype);
            }
        }
        sqlite_reader.Close();
        sqlite_reader = null;
    }

    public static void getField_power_manager(string Table_name)
    {
        string DataQuery = "select * From " + Table_name;

        SqliteDataReader sqlite_reader = ExecuteDataQuery(DataQuery);

        int val = 0;
        int count = 0;
        int status = 0;
        int usedCount = 0;
       
        while (sqlite_reader.Read())
        {
            val = sqlite_reader.GetInt32(0);
            count = sqlite_reader.GetInt32(1);
            status = sqlite_reader.GetInt32(4);
            usedCount = sqlite_reader.GetInt32(5);

            if (val > 4)
            {
                instance.setPowerCount("Health", count, "status", status);
                instance.setPowerCount("Health", count, "usedCount", usedCount);
            }
            else
            {
                instance.setPowerCount("Weapon", val, "status", status);
                instance.setPowerCount("Weapon", val, "usedCount", usedCount);               
            }
        }
        sqlite_reader.Close();
        sqlite_reader = null;
    }

    public static int ExecuteNonDataQuery(string DataQuery)
    {
        SqliteCommand sqlite_cmd = new SqliteCommand(DataQuery, DB_CON);
        return sqlite_cmd.ExecuteNonQuery();
    }

    public static SqliteDataReader ExecuteDataQuery(string DataQuery)
    {
        SqliteCommand sqlite_cmd = new SqliteCommand(DataQuery, DB_CON);
        return sqlite_cmd.ExecuteReader();
    }

    private void Init_GameData()
	{
        GameController.Coins = int.Parse (instance.GetGameDataField ("Coin"));
        GameController.RemoveAds = int.Parse (instance.GetGameDataField ("RemoveAds"));
        GameController.Score2x = int.Parse(instance.GetGameDataField("Score2x"));
    
        if (PlayerPrefs.GetString("AppVersion", "5.7.1")!=GameController.AppVersion)
        {
            PlayerPrefs.SetString("AppVersion", GameController.AppVersion);
            PlayerPrefs.SetInt("totalRateInGame", 0);

            instance.setGameDataField("RateUsDone", "0");
        }

        GamePlayController.instance.current_health_power = PlayerPrefs.GetInt("current_health", 0);
        GamePlayController.instance.current_helmet_weapon = PlayerPrefs.GetInt("current_helmet", 0);
       
        GamePlayController.instance.currentcharacter = int.Parse(instance.GetGameDataField("currentCharecter"));
        int health = GetGameDataField ("Character", GamePlayController.instance.currentcharacter, "health");
		GamePlayController.instance.currenrCharacterHealth= health + 1;	
	}

    public string GetGameDataField(string Field)
    {
        string value = xdoc_gameData.Root.Element(Field).Attribute("value").Value;
        return value;
    }

    public int GetGameDataField(string Field, int id, string AttributeName)
    {
        string value = xdoc_gameData.Descendants(Field).Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes(AttributeName).FirstOrDefault().Value;
        int parsed;
        bool isInt = int.TryParse(value, out parsed);

        if (isInt == true)
            return int.Parse(value);
        else
            return -1;
    }

    public string getlevelDataField(int id, string field)
    {
        string value = xdoc_levelData.Descendants("mode").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes(field).FirstOrDefault().Value;
        return value;
    }

    public string getBladeDataField(string b_name, string field)
    {
        string value = xdoc_levelData.Descendants("blade").Where(x => x.Attribute("name").Value == b_name).Attributes(field).FirstOrDefault().Value;
        return value;
    }

    public void setBladeDataField(string b_name, int status_value, string unlock_type)
    {
        XElement node = xdoc_levelData.Descendants("blade").Where(x => x.Attribute("name").Value == b_name).FirstOrDefault();
        node.Attribute("status").SetValue(status_value);
        node.Attribute("unlockType").SetValue(unlock_type);
        XMLParser.SaveXML(xdoc_levelData, "LevelData.dat",true);
    }

    public void setlevelDataField(int id, int status)
    {
        //---g+ API
        if (id == 2)
        {
            PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER", true);
        }
        
        XElement node = xdoc_levelData.Descendants("mode").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute("status").SetValue(status);
    
        XMLParser.SaveXML(xdoc_levelData, "LevelData.dat",true);
    }
    public void setlevelDataField(string Field, int id, int value)
    {
        XElement node = xdoc_levelData.Descendants("mode").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute(Field).SetValue(value);
        XMLParser.SaveXML(xdoc_levelData, "LevelData.dat",true);
    }
    public void setlevelDataField(string Field, int id, float value)
    {
        XElement node = xdoc_levelData.Descendants("mode").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute(Field).SetValue(value);
        XMLParser.SaveXML(xdoc_levelData, "LevelData.dat", true);
    }
    public void setlevelDataField(string Field, int id, string value)
    {
        XElement node = xdoc_levelData.Descendants("mode").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute(Field).SetValue(value);
        XMLParser.SaveXML(xdoc_levelData, "LevelData.dat",true);
    }
    public void setGameDataHealthField(int id, string value)
    {
        if (xdoc_gameData != null)
        {
            XElement node = xdoc_gameData.Descendants("Health").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
            node.Attribute("unlockValue").SetValue(value);
            XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
        }
    }
    public void setGameDataWeaponField(int id, string value)
    {
        if (xdoc_gameData != null)
        {
            XElement node = xdoc_gameData.Descendants("Weapon").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
            node.Attribute("unlockValue").SetValue(value);
            XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
        }
    }

    public void setGameDataCharField(int id, string value)
    {
        if (xdoc_gameData != null)
        {
            XElement node = xdoc_gameData.Descendants("Character").Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
            node.Attribute("unlockValue").SetValue(value);
            XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
        }
    }

    public void setGameDataField(string Field, string value)
    {
        if (xdoc_gameData != null)
        {
            xdoc_gameData.Root.Element(Field).Attribute("value").SetValue(value);
            XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
        }
    }

    public void setPowerCount(string Field, int id)
    {
        XElement node = xdoc_gameData.Descendants(Field).Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        int usedCount = 0;
        usedCount = int.Parse(node.Attribute("usedCount").Value);
        usedCount = usedCount + 1;
        node.Attribute("usedCount").SetValue(usedCount);
        XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
    }
    public void setPowerCount(string Field, int id, int status)
    {
        XElement node = xdoc_gameData.Descendants(Field).Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute("status").SetValue(status);
        XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
    }
    public void setPowerCount(string Field, int id, string Attribute, int Value)
    {
        XElement node = xdoc_gameData.Descendants(Field).Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        node.Attribute(Attribute).SetValue(Value);
        XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
    }
    public void setPowerCount(string Field, int id, int count, int status)
    {
        XElement node = xdoc_gameData.Descendants(Field).Where(x => int.Parse(x.Attribute("id").Value) == id).FirstOrDefault();
        if (count == 1)
        {
            int usedCount = 0;
            usedCount = int.Parse(node.Attribute("usedCount").Value);
            usedCount = usedCount + 1;
            node.Attribute("usedCount").SetValue(usedCount);
        }
        node.Attribute("status").SetValue(status);
        XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
    }

    public int getPowerCount(int id)
    {
        string value = xdoc_gameData.Descendants("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes("count").FirstOrDefault().Value;
        return int.Parse(value);
    }

    public int getPowerStatus(int id)
    {
        string value = xdoc_gameData.Descendants("Power").Where(x => int.Parse(x.Attribute("id").Value) == id).Attributes("status").FirstOrDefault().Value;
        return int.Parse(value);
    }

    public CharacterData GetCharacterInfo(int CharacterID)
    {
        XElement node = xdoc_gameData.Descendants("Character").Where(x => x.Attribute("id").Value == CharacterID.ToString()).FirstOrDefault();
        CharacterData chardata = new CharacterData(int.Parse(node.Attribute("id").Value), int.Parse(node.Attribute("status").Value), node.Attribute("name").Value,
            int.Parse(node.Attribute("health").Value), int.Parse(node.Attribute("unlockValue").Value));

        return chardata;
    }
    public HealthData GetHealthData(int id)
    {
        XElement node = xdoc_gameData.Descendants("Health").Where(x => x.Attribute("id").Value == id.ToString()).FirstOrDefault();
        HealthData healthdata = new HealthData(
            int.Parse(node.Attribute("id").Value),
            int.Parse(node.Attribute("count").Value),
            int.Parse(node.Attribute("status").Value),
            int.Parse(node.Attribute("usedCount").Value),
            int.Parse(node.Attribute("unlockValue").Value),
            int.Parse(node.Attribute("health").Value)
        );
        return healthdata;
    }

    public int GetUnlockBladeId()
    {
        int unlocked_id = 0;
        for (int i = 2; i <= 7; i++)
        {
            XElement node = xdoc_levelData.Descendants("blade").Where(x => x.Attribute("id").Value == i.ToString()).FirstOrDefault();
            BladeData blade = new BladeData(
                int.Parse(node.Attribute("id").Value),
                node.Attribute("name").Value,
                int.Parse(node.Attribute("status").Value),
                node.Attribute("unlockType").Value,
                int.Parse(node.Attribute("unlockValue").Value),
                node.Attribute("checkPoints").Value,
                node.Attribute("checkPointsCoins").Value
                );

            if (blade.status == 0)
            {
                unlocked_id = i ;
                break;
            }
        }

        return unlocked_id;

    }

   

    public int GetUnlockBladeCoins()
    {
        int unlocked_coins = 0;
        for (int i = 2; i <= 7; i++)
        {
            XElement node = xdoc_levelData.Descendants("blade").Where(x => x.Attribute("id").Value == i.ToString()).FirstOrDefault();
            if (int.Parse(node.Attribute("status").Value) == 0)
            {
                unlocked_coins = int.Parse(node.Attribute("barfillCoins").Value);
                break;
            }
        }

        return unlocked_coins;

    }

    public BladeData GetBladeData(int id)
    {
        XElement node = xdoc_levelData.Descendants("blade").Where(x => x.Attribute("id").Value == id.ToString()).FirstOrDefault();
        BladeData blade = new BladeData(
            int.Parse(node.Attribute("id").Value),
            node.Attribute("name").Value,
            int.Parse(node.Attribute("status").Value),
            node.Attribute("unlockType").Value,
            int.Parse(node.Attribute("unlockValue").Value),
            node.Attribute("checkPoints").Value,
            node.Attribute("checkPointsCoins").Value);

        return blade;
    }

    public WeaponData GetWeaponData(int id)
    {
        XElement node = xdoc_gameData.Descendants("Weapon").Where(x => x.Attribute("id").Value == id.ToString()).FirstOrDefault();
        WeaponData weapon = new WeaponData(
            int.Parse(node.Attribute("id").Value),
            int.Parse(node.Attribute("count").Value),
            int.Parse(node.Attribute("status").Value),          
            int.Parse(node.Attribute("usedCount").Value),
            int.Parse(node.Attribute("unlockValue").Value),
            int.Parse(node.Attribute("health").Value)
            );

        return weapon;
    }
   
	public XElement getlevelNode(int id) {
        return null;


    }

    public XElement CreateNode(int id,int status)
    {
        return null;
    }


    public void SaveXMLData()
    {
        XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
    }
    void OnApplicationQuit()
	{

    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            XMLParser.SaveXML(xdoc_gameData, "GameData.dat", true);
        }
        else
        {
        }
    }

    public void Set_LB_DummyScore()
    {
        lbLevelScore = new List<LB_LevelScore>();
        List<int> CurrentLBScores=new List<int>();

        for(int i=0;i<50;i++)
        {
            for(int j=0;j<4;j++)
            {
                CurrentLBScores.Add(UnityEngine.Random.Range(2550,60400));
            }
                CurrentLBScores.Sort();
                lbLevelScore.Add(new LB_LevelScore(CurrentLBScores[3], CurrentLBScores[2],CurrentLBScores[1],CurrentLBScores[0]));
                CurrentLBScores.Clear();
        }
        CurrentLBScores = null;
    }


    public static string GetLeaderboard_MarketPlaceId(int LeaderboardId)
    {
        string leaderboardId = string.Empty;

        string recordtypeval = "id";
#if UNITY_ANDROID
        recordtypeval = "idgoogle";
#endif


        XDocument xdoc_lbManager = XDocument.Parse(Resources.Load("Xmls/Data_xml/leaderBoardManager").ToString());

        leaderboardId = xdoc_lbManager.Descendants("leaderboard").Where(levelIndex => int.Parse(levelIndex.Attribute("id").Value) == LeaderboardId).First().Attribute(recordtypeval).Value;

        xdoc_lbManager = null;

        return leaderboardId;

    }

    public static int GetLeaderBoard(string MarketPlaceID)
    {
        string leaderboardId = string.Empty;
        string IDS= "id";
#if UNITY_ANDROID
        IDS = "idgoogle";
#endif

        XDocument xdoc_lbManager = XDocument.Parse(Resources.Load("Xmls/Data_xml/leaderBoardManager").ToString());

        leaderboardId = xdoc_lbManager.Descendants("leaderboard").Where(levelIndex => levelIndex.Attribute(IDS).Value == MarketPlaceID).First().Attribute("id").Value;
        int Id = 0;
        if(leaderboardId!=null)
            Id =int.Parse(leaderboardId);

        xdoc_lbManager = null;

        return Id;

    }

    public static List<Achievements_Class> GetAchievement_List()
    {
        List<Achievements_Class> A_List = new List<Achievements_Class>();
        return A_List;
    }

    public static void Update_Achievements_Status(int Achievements_Id)
    {
    }

    public static void Update_Achievements_TotalCount(int Achievements_Id, int status, int totalCount)
    {
    }
}
