/// <summary>
/// The four leaderboard scores of one level, highest first.
/// </summary>
public class LB_LevelScore {
	public int score1;
	public int score2;
	public int score3;
	public int score4;

	public LB_LevelScore(int score1, int score2, int score3, int score4)
	{
		this.score1 = score1;
		this.score2 = score2;
		this.score3 = score3;
		this.score4 = score4;
	}
}
