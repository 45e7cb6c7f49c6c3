// Encrypted prefs: Crypt stores names and values in PlayerPrefs not as plain text and reads
// them back. Crypt is internal to the game's assembly, so it is called by name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// xUnit creates a new instance for each test and disposes it afterwards, so each test gets its own
/// prefs folder and a reset host.
/// </summary>
public class CryptTests : IDisposable
{
	readonly string datapath = Path.Combine(Path.GetTempPath(), "CryptTests-" + Guid.NewGuid().ToString("N"));

	public CryptTests()
	{
		// The folder is created before the host is pointed at it. Dispose deletes it recursively
		// with everything PlayerPrefs.Save wrote there.
		Directory.CreateDirectory(datapath);
		Host.DebugLog = null;
		Host.DataPath = datapath;
		Host.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	/// <summary>
	/// Finds the overload by the runtime types of the arguments, so a boxed 7 selects the int
	/// parameter. Unwrapping TargetInvocationException lets Assert.Throws see the real exception,
	/// such as FormatException.
	/// </summary>
	static object Crypt(string method, params object[] args)
	{
		var crypt = typeof(DataFile).Assembly.GetType("Crypt");
		var call = crypt.GetMethod(method, args.Select(a => a.GetType()).ToArray());
		try { return call.Invoke(null, args); }
		catch (TargetInvocationException e) { throw e.InnerException; }
	}

	[Fact]
	public void StringsAndIntsComeBackButAreNotStoredPlain()
	{
		Crypt("SetString", "名前", "みそら");
		Crypt("SetInt", "クリア", 7);
		PlayerPrefs.Save();
		Host.DataPath = datapath;   // 保存したものを読み直す

		Assert.Equal("みそら", Crypt("GetString", "名前"));
		Assert.Equal(7, Crypt("GetInt", "クリア"));
		// An int set with SetInt reads back as the string "7" through GetString, so both kinds
		// share one stored form.
		Assert.Equal("7", Crypt("GetString", "クリア", "0"));
		Assert.True((bool)Crypt("HasKey", "名前"));
		Assert.False(PlayerPrefs.HasKey("名前"));
		Assert.False(PlayerPrefs.HasKey("クリア"));
		string raw = (string)Crypt("GetRaw", "名前");
		Assert.NotEqual("", raw);
		Assert.DoesNotContain("みそら", raw);
		// Joins the text of every file in the data folder, so neither the plain name nor the plain
		// value may appear in any saved file.
		string file = string.Join("\n", Directory.GetFiles(datapath).Select(File.ReadAllText));
		Assert.DoesNotContain("みそら", file);
		Assert.DoesNotContain("名前", file);
	}

	[Fact]
	public void MissingNamesGiveTheDefaultAndNonNumbersAreNoInt()
	{
		Assert.Equal("なし", Crypt("GetString", "名前", "なし"));
		Assert.Equal(-1, Crypt("GetInt", "クリア", -1));
		Assert.False((bool)Crypt("HasKey", "名前"));

		// The default of -1 applies only to a missing name; a stored value that is not a number
		// makes GetInt throw.
		Crypt("SetString", "クリア", "七");
		Assert.Throws<FormatException>(() => Crypt("GetInt", "クリア", -1));
	}
}
