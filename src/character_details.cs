/// <summary>
/// Plain data record with a character's id, health, status and unlock value, set once by the
/// constructor.
/// </summary>
public class character_details {	
	
	public int ch_id;
	public int ch_health;
	public int ch_status;
	public int ch_unlock_value;

	public character_details(int _ch_id, int _ch_health, int _ch_status, int _ch_unlock_value){
		ch_id = _ch_id;
		ch_health = _ch_health;
		ch_status = _ch_status;
		ch_unlock_value = _ch_unlock_value;
	}
}
