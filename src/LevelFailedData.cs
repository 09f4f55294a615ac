/*
 * Carries a failed level's result, filled either by the full constructor or property by property
 * after the empty one.
 */
using System.Collections.Generic;

public class LevelFailedData{
	public LevelFailedData(){	
	}

	public LevelFailedData(int _levelNo, int _score, string _reason, int _rewards, List<objectiveStatus> _objectives){
		levelNo = _levelNo;
		score = _score;
		reason = _reason;
		rewards = _rewards;
		// Stores the caller's list itself, not a copy.
		objectives = _objectives;
	}

	public int levelNo { get; set; }
	public int score { get; set; }
	public string reason { get; set; }
	public int rewards { get; set; }
	public List<objectiveStatus> objectives { get; set; }
}
