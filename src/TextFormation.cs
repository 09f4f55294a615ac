/// <summary>
/// One key of a formatted locale string and the value that replaces it.
/// </summary>
public class TextFormation {
	public string key;
	public string value;

	public TextFormation(string key, string value)
	{
		this.key = key;
		this.value = value;
	}
}
