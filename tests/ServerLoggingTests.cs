// Server logging: DataTransmission.LogToServer posts to the game server (the player's
// GameServer, an HttpListener on 127.0.0.1), run on the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using PririVan;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ServerLoggingTests : IDisposable
{
	readonly List<string> reports = new List<string>();
	readonly string datapath = Path.Combine(Path.GetTempPath(), "ServerLoggingTests-" + Guid.NewGuid().ToString("N"));
	readonly GameServer server = new GameServer();
	/// <summary>
	/// Set by the success and error actions assigned in the constructor.
	/// </summary>
	bool succeeded, failed;

	public ServerLoggingTests()
	{
		Directory.CreateDirectory(datapath);
		Host.DebugLog = null;
		Host.DataPath = datapath;
		Host.Reset();
		Host.Report += reports.Add;
		server.Start();
		// LogToServer builds its request address from this pref, so it reaches the local server.
		PlayerPrefs.SetString("serverurl", server.Url);
		DataTransmission.SuccessAction = () => succeeded = true;
		// These actions are static, so Dispose nulls them and later instances don't write into
		// this one's flags.
		DataTransmission.ErrAction = () => failed = true;
	}

	public void Dispose()
	{
		server.Stop();
		Host.Report -= reports.Add;
		DataTransmission.SuccessAction = null;
		DataTransmission.ErrAction = null;
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	void Log(bool ostype, params PostData[] postdata)
	{
		var sender = new GameObject("DataTransmission").AddComponent<DataTransmission>();
		sender.StartCoroutine(DataTransmission.LogToServer(ostype, postdata));
		Host.Run(0.1f);
	}

	[Theory]
	[InlineData(true, "android")]
	[InlineData(false, "1")]
	public void LogToServerPostsHashOsAndTheStringAndIntValues(bool ostype, string os)
	{
		// float の値は送られない
		Log(ostype, new PostData("stage", 3), new PostData("name", "みそら"), new PostData("time", 1.5f));

		string hash = PlayerPrefs.GetString("hash");
		// The hash is sixteen digits and does not start with 0.
		Assert.Matches("^[1-9][0-9]{15}$", hash);
		// ostype true sends os=android and false sends os=1. The string and int values follow hash
		// and os in the order given.
		Assert.Contains("server: POST /hotel/clear_update.php [hash=" + hash + " os=" + os + " stage=3 name=みそら]", reports);
		Assert.True(succeeded);
		// ハッシュは初回だけ作られる
		Log(ostype, new PostData("stage", 4));
		// The second post reuses the stored hash.
		Assert.Contains("server: POST /hotel/clear_update.php [hash=" + hash + " os=" + os + " stage=4]", reports);
		Assert.False(failed);
		// Whether the post succeeds or fails, the activity indicator is hidden afterwards.
		Assert.False(Handheld.IsActivityIndicatorShown);
	}

	[Fact]
	public void LogToServerRunsErrActionWhenNothingListens()
	{
		// Stopping the server first makes the post fail, so only ErrAction runs.
		server.Stop();

		Log(true, new PostData("stage", 3));

		Assert.True(failed);
		Assert.False(succeeded);
		Assert.False(Handheld.IsActivityIndicatorShown);
	}
}
