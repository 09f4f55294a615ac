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
		
		// Each entry overwrites mImageUrl and sLINKURL and starts a download that reads mImageUrl
		// after its first yield, so with several entries only the last URL is used.
		foreach (JSONValue val in dataArr) {
			mImageUrl = WWW.UnEscapeURL (val.Obj.GetString ("imageurl"), Encoding.UTF8);
			sLINKURL = val.Obj.GetString ("linkurl");
			StartCoroutine("downloadImage");
		}
	}

	IEnumerator downloadImage ()
	{
		WWW www = new WWW(mImageUrl);
		yield return www;

		if(www.error == null)
		{
			sFULLADD = www.texture;
		}
	}
}
