/*
 * Creates one hidden, scene-persistent component that holds the active language, loads that
 * language's string table from an XML resource and tells listeners when the language changes. init
 * builds the object once, guarded by a static flag. Awake restores the saved language index from
 * PlayerPrefs, or English when none is saved, then calls ChangeLocale. ChangeLocale saves the
 * index, swaps the main screen's flag sprite, picks the text scale, parses the strings and raises
 * OnLocaleChangedEvent. The many WrapText and SetLocale overloads reduce their target to a
 * GameObject and forward to its LocaleText component, doing nothing when it has none.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LocaleManager : MonoBehaviour {
	public static LocaleManager instance;
	public static bool isInitialized = false;
	public XDocument xDocLocale;
	public int totalLanguage;
	public LocaleManager.Locales currentLocale = Locales.EN;
	public LocaleManager.LocaleTextScales currentLocaleScale = LocaleTextScales.EN;
	/// <summary>
	/// Display names share indexes with Locales, because currentLocaleTextName casts the same int
	/// to this enum, so both enums must stay in the same order.
	/// </summary>
	public enum LocaleTextName{
		Nederlands, English, Español, 한국어, 繁體中文, Dansk, русский, ไทย, Indonesia, français, Deutsch, Việt, 日本, italiano, português, Română,türk,Malay
	}
	/// <summary>
	/// Each locale's position is what PlayerPrefs stores and what ChangeToNextLocale steps through,
	/// so reordering it changes which language a saved index restores.
	/// </summary>
	public enum Locales {
		NL, EN, ES ,KO ,ZHtr ,DA ,RU ,TH ,IN ,FR ,DE ,VI ,JA , IT , PT, RO,TR ,MS
	}
	/// <summary>
	/// ChangeLocale looks up the entry here by name, so every Locales member needs an entry with
	/// the same name, or Enum.Parse throws.
	/// </summary>
	public enum LocaleTextScales {
		NL = 90, EN = 100, ES = 80 ,KO = 90 ,ZHtr = 100 ,DA = 100 ,RU = 80 ,TH = 100 ,IN = 90 ,FR = 90 ,DE = 80 ,VI = 80 ,JA = 80 , IT = 80 , PT = 90, RO = 90,TR = 80,MS = 100
	}
	public static event Action<Locales> OnLocaleChangedEvent;
	public static void init() {
		if (!isInitialized) {
			GameObject obj = new GameObject("LocaleManager");
			obj.AddComponent<LocaleManager>();
			// This runs only when the flag is false, so the flip always sets it to true.
			isInitialized = !isInitialized;
			obj.hideFlags = HideFlags.HideInHierarchy;
			DontDestroyOnLoad(obj);
		}
	}
	/// <summary>
	/// ChangeLocale runs before totalLanguage is filled in, so that method must not depend on
	/// totalLanguage.
	/// </summary>
	void Awake() {
		instance = GetComponent<LocaleManager>();
		// A result of -1 means no language has been saved yet.
		int _currentLocale = PlayerPrefs.GetInt("LastSelectedLanguage", -1);
		currentLocale = (_currentLocale == -1 ) ? Locales.EN : (Locales)_currentLocale;
		ChangeLocale(currentLocale);
		totalLanguage = Enum.GetNames(typeof(Locales)).Length;
	}
	/// <summary>
	/// Besides naming the locale, this saves the index as the last selection but does not call
	/// ChangeLocale, so the loaded strings stay as they are. For example, 3 returns "KO".
	/// </summary>
	public string currentLocaleName(int currentLocalIndex) {
		PlayerPrefs.SetInt("LastSelectedLanguage",currentLocalIndex);
        Locales local = (Locales)currentLocalIndex;
		return local.ToString();
	}
	/// <summary>
	/// For example, 3 returns "한국어", the same language as index 3 in Locales.
	/// </summary>
	public string currentLocaleTextName(int currentLocalIndex) {
        LocaleTextName localText = (LocaleTextName)currentLocalIndex;
		return localText.ToString();
	}
	public void ChangeLocale(Locales locale) {
		int localeIndex = (int)locale;
		PlayerPrefs.SetInt("LastSelectedLanguage", localeIndex);
		currentLocale = locale;
		if(MainScreen.instance != null)
		{
		  // The sprite path uses the upper-cased code, so ZHtr loads "Flags/ZHTR".
		  MainScreen.instance.SelectLanguageFlag.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Flags/" + locale.ToString().ToUpper());
		}
		currentLocaleScale = (LocaleTextScales)Enum.Parse(typeof(LocaleTextScales),locale.ToString());
		// ZHtr loads "Locales/Strings-ZHTR". The loaded asset's text is parsed as XML and replaces
		// the previous document.
		xDocLocale = XDocument.Parse(Resources.Load("Locales/Strings-"+ locale.ToString().ToUpper()).ToString());
		// Listeners are raised only after the new document is in place, so they can look up
		// strings in the new language straight away.
		if (OnLocaleChangedEvent != null) {
			OnLocaleChangedEvent(locale);
		}
	}
	public void ChangeToNextLocale() {
		int localeIndex = (int)currentLocale;
		// This wraps to the first locale: with 18 locales, MS at index 17 goes to NL at index 0.
		localeIndex = (localeIndex < totalLanguage - 1) ? localeIndex + 1 : 0;
		ChangeLocale((Locales)localeIndex);
	}
	public string GetLocaleString(string _txtID) {
		if (_txtID != string.Empty) {
			// The lookup reads the static instance's document and scans for the first "string"
			// element whose name attribute matches the ID.
			XElement xTxt = instance.xDocLocale.Descendants("string").Where(txt => txt.Attribute("name").Value == _txtID).FirstOrDefault();
			if (xTxt != null && xTxt.Value != string.Empty) {
				return xTxt.Value;
			}
		}
		// An empty ID, a name with no matching entry, or an entry with empty text all give null.
		return null;
	}
	public void WrapText(TextMesh textMesh, float _textWrapSize, bool OverWriteCurrentWrapValue = false) {
		WrapText(textMesh.gameObject, _textWrapSize, OverWriteCurrentWrapValue);
	}
	public void WrapText(Text textMesh, float _textWrapSize, bool OverWriteCurrentWrapValue = false) {
		WrapText(textMesh.gameObject, _textWrapSize, OverWriteCurrentWrapValue);
	}
	public void WrapText(Transform textObject, float _textWrapSize, bool OverWriteCurrentWrapValue = false) {
		WrapText(textObject.gameObject, _textWrapSize, OverWriteCurrentWrapValue);
	}
	/// <summary>
	/// The other WrapText overloads end here, and the call does nothing if no LocaleText is
	/// attached.
	/// </summary>
	public void WrapText(GameObject textObject, float _textWrapSize, bool OverWriteCurrentWrapValue = false) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().WrapText(_textWrapSize,OverWriteCurrentWrapValue);
		}
	}
	
	public void SetLocaleTextID(TextMesh textMesh, string _txtID) {
		SetLocaleTextID(textMesh.gameObject, _txtID);
	}
	public void SetLocaleTextID(Text textMesh, string _txtID) {
		SetLocaleTextID(textMesh.gameObject, _txtID);
	}
	public void SetLocaleTextID(Transform textObject, string _txtID) {
		SetLocaleTextID(textObject.gameObject, _txtID);
	}
	/// <summary>
	/// Passes a lookup ID, not finished text, and leaves resolving it to LocaleText.
	/// </summary>
	public void SetLocaleTextID(GameObject textObject, string _txtID) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleTextID(_txtID);
		}
	}
	public void SetLocaleFormattedTextID(TextMesh textMesh, string _txtID, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _replaceKey, _replaceValue);
	}
	public void SetLocaleFormattedTextID(Text textMesh, string _txtID, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _replaceKey, _replaceValue);
	}
	public void SetLocaleFormattedTextID(Transform textObject, string _txtID, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedTextID(textObject.gameObject, _txtID, _replaceKey, _replaceValue);
	}
	/// <summary>
	/// Forwards one key and replacement value with the ID to be applied to the looked-up string.
	/// </summary>
	public void SetLocaleFormattedTextID(GameObject textObject, string _txtID, string _replaceKey, string _replaceValue) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleFormattedTextID(_txtID, _replaceKey, _replaceValue);
		}
	}
	public void SetLocaleFormattedTextID(TextMesh textMesh, string _txtID, List<TextFormation> _textformation) {
		SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _textformation);
	}
	public void SetLocaleFormattedTextID(Text textMesh, string _txtID, List<TextFormation> _textformation) {
		SetLocaleFormattedTextID(textMesh.gameObject, _txtID, _textformation);
	}
	public void SetLocaleFormattedTextID(Transform textObject, string _txtID, List<TextFormation> _textformation) {
		SetLocaleFormattedTextID(textObject.gameObject, _txtID, _textformation);
	}
	/// <summary>
	/// The list form passes several TextFormation entries at once instead of a single key and
	/// value.
	/// </summary>
	public void SetLocaleFormattedTextID(GameObject textObject, string _txtID, List<TextFormation> _textformation) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleFormattedTextID(_txtID, _textformation);
		}
	}
	
	public void SetLocaleString(TextMesh textMesh, string _localeString) {
		SetLocaleString(textMesh.gameObject, _localeString);
	}
	public void SetLocaleString(Text textMesh, string _localeString) {
		SetLocaleString(textMesh.gameObject, _localeString);
	}
	public void SetLocaleString(Transform textObject, string _localeString) {
		SetLocaleString(textObject.gameObject, _localeString);
	}
	/// <summary>
	/// Unlike SetLocaleTextID, this hands over text that is already localized rather than an ID to
	/// look up.
	/// </summary>
	public void SetLocaleString(GameObject textObject, string _localeString) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleString(_localeString);
		}
	}
	public void SetLocaleFormattedString(TextMesh textMesh, string _localeString, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedString(textMesh.gameObject, _localeString, _replaceKey, _replaceValue);
	}
	public void SetLocaleFormattedString(Text textMesh, string _localeString, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedString(textMesh.gameObject, _localeString, _replaceKey, _replaceValue);
	}
	public void SetLocaleFormattedString(Transform textObject, string _localeString, string _replaceKey, string _replaceValue) {
		SetLocaleFormattedString(textObject.gameObject, _localeString, _replaceKey, _replaceValue);
	}
	/// <summary>
	/// Forwards ready-made text plus one key and value for LocaleText to format.
	/// </summary>
	public void SetLocaleFormattedString(GameObject textObject, string _localeString, string _replaceKey, string _replaceValue) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleFormattedString(_localeString, _replaceKey, _replaceValue);
		}
	}
	public void SetLocaleFormattedString(TextMesh textMesh, string _localeString, List<TextFormation> _textformation) {
		SetLocaleFormattedString(textMesh.gameObject, _localeString, _textformation);
	}
	public void SetLocaleFormattedString(Text textMesh, string _localeString, List<TextFormation> _textformation) {
		SetLocaleFormattedString(textMesh.gameObject, _localeString, _textformation);
	}
	public void SetLocaleFormattedString(Transform textObject, string _localeString, List<TextFormation> _textformation) {
		SetLocaleFormattedString(textObject.gameObject, _localeString, _textformation);
	}
	/// <summary>
	/// The list variant for ready-made text, and, like every forwarder here, it skips objects
	/// without a LocaleText.
	/// </summary>
	public void SetLocaleFormattedString(GameObject textObject, string _localeString, List<TextFormation> _textformation) {
		if(textObject.GetComponent<LocaleText>() != null) {
			textObject.GetComponent<LocaleText>().SetLocaleFormattedString(_localeString, _textformation);
		}
	}
}
