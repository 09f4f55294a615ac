/*
 * Carries a level rescue's number, score, rescue ID and objective statuses as settable properties.
 */
using System.Collections.Generic;

public class LevelRescueData{
	/// <summary>
	/// Leaves the numbers at zero and objectives null.
	/// </summary>
	public LevelRescueData(){	
	}

	public LevelRescueData(int _levelNo, int _score, int _rescueID, List<objectiveStatus> _objectives){
		levelNo = _levelNo;
		score = _score;
		rescueID = _rescueID;
		objectives = _objectives;
	}

	public int levelNo { get; set; }
	public int score { get; set; }
	public int rescueID { get; set; }
	public List<objectiveStatus> objectives { get; set; }
}
