// Text sending (BaseTextSend / TextSend: '$' pause, '#' hidden, skip) and GUITextWindow's window
// animation, run on the engine stand-in. Neither has a caller in the game's scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Host is reset both when a test starts and in Dispose, and each test points it at its own temp
/// data folder.
/// </summary>
public class TextSendTests : IDisposable
{
	/// <summary>A TextSend wired as the inspector would: a window object with a label.</summary>
	class Sender : TextSend
	{
		public readonly GameObject Window = new GameObject("TextWindow");
		public readonly UILabel Label;
		public Sender()
		{
			textwindow = Window;
			text_label = Label = new GameObject("Text").AddComponent<UILabel>();
			Label.transform.parent = Window.transform;
			Window.SetActive(false);
		}
	}

	/// <summary>
	/// The class is empty because it only serves to own the coroutines SetText returns, since
	/// StartCoroutine is a MonoBehaviour method.
	/// </summary>
	class Runner : MonoBehaviour { }

	readonly string datapath = Path.Combine(Path.GetTempPath(), "TextSendTests-" + Guid.NewGuid().ToString("N"));
	readonly Runner runner;
	readonly Sender sender;
	readonly List<string> done = new List<string>();

	public TextSendTests()
	{
		Directory.CreateDirectory(datapath);
		Host.DebugLog = null;
		Host.DataPath = datapath;
		Host.Reset();
		runner = new GameObject("Runner").AddComponent<Runner>();
		sender = new Sender();
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	void Send(string text, float delete_interval)
	{
		// After the text come true, a callback that records "end" when sending finishes, 0f, the
		// delete interval under test, and 0.1f. Going by the timings asserted below, 0.1f is the
		// step between characters: "AB" is out after 0.15 s.
		runner.StartCoroutine(sender.SetText(text, true, () => done.Add("end"), 0f, delete_interval, 0.1f));
	}

	[Fact]
	public void SendShowsCharactersOneByOnePausingAtDollarAndHidingHash()
	{
		// Traced timing: "A" shows at once. '$' then holds sending, so the label is still "A" at
		// 0.55 s. By 1.55 s "B" and "C" are out and '#' is never shown. One delete interval later
		// the label empties, the window hides and the callback fires once.
		Send("A$B#C", 1.0f);
		Host.Run(0.05f);
		Assert.True(sender.IsActive);
		Assert.Equal("A", sender.TextLabel);

		Host.Run(0.5f);
		Assert.Equal("A", sender.TextLabel);

		Host.Run(1.0f);
		Assert.Equal("ABC", sender.TextLabel);
		Assert.Empty(done);

		Host.Run(1.0f);
		Assert.Equal("", sender.TextLabel);
		Assert.False(sender.IsActive);
		Assert.Equal(new[] { "end" }, done);
	}

	[Fact]
	public void TrailingHashEndsAfterAShortWait()
	{
		// A trailing '#' ends sending well before the 5 s delete interval: by 0.5 s the window is
		// hidden and the callback has run.
		Send("AB#", 5.0f);

		Host.Run(0.5f);

		Assert.False(sender.IsActive);
		Assert.Equal(new[] { "end" }, done);
	}

	[Fact]
	public void SkipShowsTheWholeTextAndStopsSending()
	{
		Send("AB$CD#", 1.0f);
		Host.Run(0.15f);
		Assert.Equal("AB", sender.TextLabel);

		// Skip fills the label with the whole text minus '$' and '#' and runs the skip callback
		// instead of the end one. It stops the sending, so 3 s later the window is still open and
		// "end" is never added.
		sender.SetTextButton(() => done.Add("skip"));
		Assert.Equal("ABCD", sender.TextLabel);

		Host.Run(3.0f);
		Assert.Equal("ABCD", sender.TextLabel);
		Assert.True(sender.IsActive);
		Assert.False(sender.IsSendStop);
		Assert.Equal(new[] { "skip" }, done);
	}

	[Fact]
	public void SkipAfterSendingDoesNotStopTheNextText()
	{
		Send("AB", 1.0f);
		Host.Run(0.5f);
		// Skipping after the text is fully out must not carry over: the next SetText still sends
		// "CD" and reports its own end.
		sender.SetTextButton(null);
		Host.Run(1.0f);
		Assert.Equal(new[] { "end" }, done);

		Send("CD", 1.0f);
		Host.Run(0.5f);
		Assert.Equal("CD", sender.TextLabel);
		Host.Run(1.0f);
		Assert.Equal(new[] { "end", "end" }, done);
	}

	[Fact]
	public void GUITextWindowPlaysItsAnimationForNewTextWhenNotPlaying()
	{
		var window = new GUITextWindow();
		var anima = new GameObject("Window").AddComponent<Animation>();
		var label = anima.gameObject.AddComponent<UILabel>();
		// anima and send_label are private, so they are set by reflection.
		typeof(GUITextWindow).GetField("anima", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, anima);
		typeof(GUITextWindow).GetField("send_label", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, label);

		window.SendLabel = "こんにちは";
		// The second text arrives while the first animation is still playing, so it only replaces
		// the label and Played stays at one entry.
		window.SendLabel = "続き";
		Assert.Single(anima.Played);
		Assert.Equal("続き", label.text);

		Host.Run(1.5f);
		// After 1.5 s the animation no longer plays. An empty string plays nothing, while the next
		// non-empty text plays it a second time.
		window.SendLabel = "";
		Assert.Single(anima.Played);
		window.SendLabel = "次";
		Assert.Equal(2, anima.Played.Count);
	}
}
