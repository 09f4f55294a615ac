// Stand-in for the game's Google Play Games wrapper (GameServices): the leaderboard and achievement
// screens are only reported, nothing is fetched. Not Google Play Games.
using UnityEngine;

public class GameServices
{
	static GameServices _instance;
	public static GameServices instance { get { return _instance ?? (_instance = new GameServices()); } }

	public void Fatch_Leaderboard_Data() { Debug.Log("GameServices: leaderboard data requested"); }
	public void OnAchievementClick() { Debug.Log("GameServices: achievements shown"); }
	public void OnLeaderBoardClick() { Debug.Log("GameServices: leaderboards shown"); }
	public void RequestManager(string request) { Debug.Log("GameServices: " + request); }
}
