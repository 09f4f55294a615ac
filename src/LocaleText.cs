/*
 * Shows a string on this object's Text or TextMesh, either looked up by id in LocaleManager's
 * current locale or given as is. Each key is replaced by its value, then the result is
 * word-wrapped. Every setter stores its id or string and its replacements, then redraws. While
 * enabled, it redraws on a locale change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on a text object (Text or TextMesh) and shows a string of the current locale, by id or as given,
/// with keys replaced and wrapped at a number of characters a line; shown again when the locale changes.
/// </summary>
public class LocaleText : MonoBehaviour {

	public string txtID = string.Empty;
	/// <summary>
	/// A width of 0 or less turns wrapping off; WrapText replaces a positive width only when told
	/// to overwrite it.
	/// </summary>
	public float wrapSize = 0;
	string localeString;
	List<TextFormation> textFormation = new List<TextFormation>();

	void OnEnable()
	{
		LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
	}

	void OnDisable()
	{
		LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
	}

	void OnLocaleChanged(LocaleManager.Locales locale)
	{
		// A given string is not looked up again, so only an id is redrawn.
		if (txtID != string.Empty)
			ShowText();
	}

	public void WrapText(float _textWrapSize, bool OverWriteCurrentWrapValue)
	{
		if (OverWriteCurrentWrapValue || wrapSize <= 0)
			wrapSize = _textWrapSize;
		ShowText();
	}

	public void SetLocaleTextID(string _txtID)
	{
		SetLocaleFormattedTextID(_txtID, new List<TextFormation>());
	}

	public void SetLocaleFormattedTextID(string _txtID, string _replaceKey, string _replaceValue)
	{
		SetLocaleFormattedTextID(_txtID, new List<TextFormation> { new TextFormation(_replaceKey, _replaceValue) });
	}

	public void SetLocaleFormattedTextID(string _txtID, List<TextFormation> _textformation)
	{
		txtID = _txtID;
		textFormation = _textformation;
		ShowText();
	}

	public void SetLocaleString(string _localeString)
	{
		SetLocaleFormattedString(_localeString, new List<TextFormation>());
	}

	public void SetLocaleFormattedString(string _localeString, string _replaceKey, string _replaceValue)
	{
		SetLocaleFormattedString(_localeString, new List<TextFormation> { new TextFormation(_replaceKey, _replaceValue) });
	}

	public void SetLocaleFormattedString(string _localeString, List<TextFormation> _textformation)
	{
		txtID = string.Empty;
		localeString = _localeString;
		textFormation = _textformation;
		ShowText();
	}

	void ShowText()
	{
		string txt = (txtID != string.Empty) ? LocaleManager.instance.GetLocaleString(txtID) : localeString;
		// A null lookup leaves the text as it was.
		if (txt == null)
			return;
		// Replacing before wrapping makes the wrap count the inserted values' lengths.
		foreach (TextFormation tf in textFormation)
			txt = txt.Replace(tf.key, tf.value);
		txt = Wrap(txt);
		if (GetComponent<Text>() != null)
			GetComponent<Text>().text = txt;
		else if (GetComponent<TextMesh>() != null)
			GetComponent<TextMesh>().text = txt;
	}

	string Wrap(string txt)
	{
		if (wrapSize <= 0)
			return txt;
		string result = string.Empty;
		int lineLength = 0;
		// Padding makes each newline a word of its own that forces a break.
		foreach (string word in txt.Replace("\n", " \n ").Split(' '))
		{
			if (word == "\n") { result = result.TrimEnd(' ') + "\n"; lineLength = 0; continue; }
			if (word == string.Empty) continue;
			// With wrapSize 10, "one two three" gives "one two" (4+1+3=8), then "three" (8+1+5=14
			// is over 10). A word longer than the width stays whole.
			if (lineLength > 0 && lineLength + 1 + word.Length > wrapSize) { result = result.TrimEnd(' ') + "\n"; lineLength = 0; }
			result += word + " ";
			lineLength += word.Length + 1;
		}
		return result.TrimEnd(' ');
	}
}
