// Stand-in for the game's user classification by IP address (IpAddressManager): no address is looked up,
// so every player counts as a live user. Not the real service.

public class IpAddressManager
{
	public enum GameUser { Live }

	static IpAddressManager _instance;
	public static IpAddressManager Instance { get { return _instance ?? (_instance = new IpAddressManager()); } }

	public GameUser gameUserType = GameUser.Live;
}
