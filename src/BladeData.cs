/// <summary>
/// One Guillotine blade as stored in LevelData: status 0 locked, 1 unlocked (Select), 2 in use.
/// </summary>
public class BladeData {
	public int id;
	public string name;
	public int status;
	public string unlockType;
	public int unlockValue;
	public string checkPoints;
	public string checkPointsCoins;

	public BladeData(int id, string name, int status, string unlockType, int unlockValue, string checkPoints, string checkPointsCoins)
	{
		this.id = id;
		this.name = name;
		this.status = status;
		this.unlockType = unlockType;
		this.unlockValue = unlockValue;
		this.checkPoints = checkPoints;
		this.checkPointsCoins = checkPointsCoins;
	}
}
