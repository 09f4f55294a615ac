// Stand-in for the Firebase Unity SDK, Cloud Messaging (Firebase.Messaging.*): subscribing to a topic is
// printed; no message or token ever arrives. Not Firebase.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public MessageReceivedEventArgs(FirebaseMessage msg) { Message = msg; }
		public FirebaseMessage Message { get; private set; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public TokenReceivedEventArgs(string token) { Token = token; }
		public string Token { get; private set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

		public static Task SubscribeAsync(string topic)
		{
			Debug.Log("Firebase Messaging: subscribed to " + topic);
			return Task.CompletedTask;
		}
	}
}
