using UnityEngine;
using System.Collections;
using System.Text;

using Boomlagoon.JSON;
public class FullAdBanner : MonoBehaviour
{
	private string mImageUrl = string.Empty;
	public static string sLINKURL = string.Empty;
	public static Texture2D sFULLADD = null;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("getData");
	}

	/// <summary>
	/// Downloads the promo settings once at start; on a network error nothing changes and the
	/// static fields keep their old values.
	/// </summary>
	IEnumerator getData ()
	{
		
		WWW www = new WWW (Constants.FULLADDURL);
		yield return www;

		if (www.error == null) {
			parsingJSON (www.data);
		}
	}

	private void parsingJSON (string response)
	{
	
		response = Prime31.Json.decode(response).ToString();
		JSONObject jsonObj = JSONObject.Parse (response);

		JSONObject appObj = jsonObj.GetObject ("app");
		Constants.FULL_REPEATE_COUNT = int.Parse(appObj.GetString ("repeatCount"));

		JSONArray dataArr = jsonObj.GetArray ("data");
		
		// Each entry starts a download of its own image, which takes its link with it, so the image
		// shown and the link opened come from the same entry.
		foreach (JSONValue val in dataArr) {
			mImageUrl = WWW.UnEscapeURL (val.Obj.GetString ("imageurl"), Encoding.UTF8);
			StartCoroutine("downloadImage", val.Obj.GetString ("linkurl"));
		}
	}

	IEnumerator downloadImage (string linkUrl)
	{
		WWW www = new WWW(mImageUrl);
		yield return www;

		if(www.error == null)
		{
			sFULLADD = www.texture;
			sLINKURL = linkUrl;
		}
	}
}
