/// <summary>
/// One Weapon power as stored in GameData.
/// </summary>
public class WeaponData {
	public int id;
	public int count;
	public int status;
	public int usedCount;
	public int unlockValue;
	public int health;

	public WeaponData(int id, int count, int status, int usedCount, int unlockValue, int health)
	{
		this.id = id;
		this.count = count;
		this.status = status;
		this.usedCount = usedCount;
		this.unlockValue = unlockValue;
		this.health = health;
	}
}
