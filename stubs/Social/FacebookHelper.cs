// Stand-in for the sign-in and social wrapper FacebookHelper (Facebook and Twitter SDKs behind it): a local
// user "Player" logs in, the friends list holds five made-up friends with blank pictures, and invites,
// posts, page likes and tweets report success through their callbacks on a later frame. Nothing is sent.
// It is a component (on the UI camera); facebookInstance and twitterInstance are static.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookHelper : MonoBehaviour
{
	public class FacebookFriendsData
	{
		public string id;
		public string name;
		public bool isImageLoaded;
		public Texture2D photoTexture;

		public void OfflineSet(string _installed, string _id, string _name, bool _isImageLoaded)
		{
			id = _id;
			name = _name;
			isImageLoaded = _isImageLoaded;
		}
	}

	public class FacebookAccount
	{
		internal bool loggedIn;
		int posts;

		public bool IsUserLogedIn() { return loggedIn; }

		public void pageLiked(Action<bool> callback) { Report(callback, loggedIn); }

		/// <summary>Reports the new post's id; callers treat a non-empty id as success.</summary>
		public void Post(string message, string link, string linkName, string picture, string caption, Action<string> callback)
		{
			string postId = loggedIn ? "local_post_" + (++posts) : string.Empty;
			StandIns.Later.Run(1, () => callback?.Invoke(postId));
		}

		public void PostDialog(string link, string title, string image, string description, Action<bool> callback) { Report(callback, loggedIn); }
	}

	public class TwitterAccount
	{
		bool loggedIn;

		public bool isUserLoggin() { return loggedIn; }

		public void Login(Action<bool> callback) { loggedIn = true; Report(callback, true); }

		public void PostDialog(string text, Action<bool> callback) { Report(callback, loggedIn); }
	}

	public static readonly FacebookAccount facebookInstance = new FacebookAccount();
	public static readonly TwitterAccount twitterInstance = new TwitterAccount();
	public static List<FacebookFriendsData> fb_InviteData = new List<FacebookFriendsData>();
	public static string MeName = string.Empty;

	static FacebookHelper _instance;
	/// <summary>The component in the scene; made on first use when no object carries one.</summary>
	public static FacebookHelper instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("FacebookHelper").AddComponent<FacebookHelper>();
			return _instance;
		}
	}

	void Awake()
	{
		if (_instance == null) _instance = this;
	}

	static void Report(Action<bool> callback, bool result)
	{
		StandIns.Later.Run(1, () => callback?.Invoke(result));
	}

	public void Login(Action<bool> callback)
	{
		facebookInstance.loggedIn = true;
		MeName = "Player";
		Report(callback, true);
	}

	public bool isUserLoggedIn() { return facebookInstance.loggedIn; }

	public void getAllFriendData()
	{
		if (!facebookInstance.loggedIn) return;
		StandIns.Later.Run(1, () => {
			fb_InviteData.Clear();
			for (int i = 1; i <= 5; i++)
			{
				FacebookFriendsData friend = new FacebookFriendsData();
				friend.OfflineSet("0", "friend" + i, "Friend " + i, false);
				fb_InviteData.Add(friend);
			}
		});
	}

	/// <summary>Gives each friend without a picture a blank one, one per frame.</summary>
	IEnumerator InvitedownloadImage()
	{
		foreach (FacebookFriendsData friend in fb_InviteData.ToArray())
		{
			if (friend.isImageLoaded) continue;
			yield return null;
			friend.photoTexture = new Texture2D(50, 50);
			friend.isImageLoaded = true;
		}
	}

	public static void appRequests(string title, string message, List<string> to, string data, string filters, List<string> excludeIds, Action<bool> callback)
	{
		Report(callback, facebookInstance.loggedIn && to != null && to.Count > 0);
	}
}
