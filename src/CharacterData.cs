/// <summary>
/// One character as stored in GameData.
/// </summary>
public class CharacterData {
	public int id;
	public int status;
	public string name;
	public int health;
	public int unlockValue;

	public CharacterData(int id, int status, string name, int health, int unlockValue)
	{
		this.id = id;
		this.status = status;
		this.name = name;
		this.health = health;
		this.unlockValue = unlockValue;
	}
}
