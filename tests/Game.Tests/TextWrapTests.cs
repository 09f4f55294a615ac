using UnityEngine;
using Xunit;

public class TextWrapTests
{
	[Fact]
	public void WrapsTheInviteMessageAtTheWrapPoint()
	{
		Engine.Reset();
		GameObject msg = new GameObject("txtDisplayMsg");
		msg.AddComponent<TextMesh>().text = "No friends found to invite right now";
		TextWrap wrap = msg.AddComponent<TextWrap>();
		wrap.wrapPoint = 12;
		wrap.Wrapping();
		// Each line breaks at the first space past the wrap point and keeps that space at its end.
		Assert.Equal("No friends \nfound to \ninvite \nright now", msg.GetComponent<TextMesh>().text);
	}
}
