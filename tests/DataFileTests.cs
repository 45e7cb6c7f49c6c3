// The stage data file: DataFile's download, loads, get/set and sorted write, and StageLocation's
// grouping of a stage's screens, run on the engine stand-in (downloads from the player's GameServer).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DataFileTests : IDisposable
{
	readonly string datapath = Path.Combine(Path.GetTempPath(), "DataFileTests-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// Kept so Dispose can restore it, since one test points the host at its own Resources folder.
	/// </summary>
	readonly string resources = Host.ResourcesPath;
	/// <summary>
	/// A new server for each test; it is started in the constructor and stopped in Dispose.
	/// </summary>
	readonly GameServer server = new GameServer();

	public DataFileTests()
	{
		Directory.CreateDirectory(datapath);
		Host.DebugLog = null;
		Host.DataPath = datapath;
		Host.Reset();
		server.Start();
	}

	public void Dispose()
	{
		server.Stop();
		Host.ResourcesPath = resources;
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	#region DataFile

	/// <summary>
	/// The file the download writes and the no-argument DataLoad reads:
	/// &lt;datapath&gt;/StageData/StageData.txt.
	/// </summary>
	string Downloaded { get { return Path.Combine(datapath, "StageData", "StageData.txt"); } }

	void Download(string url)
	{
		var runner = new GameObject("DataFile").AddComponent<DataFile>();
		runner.StartCoroutine(DataFile.StageDownLoad(url));
		Host.Run(0.1f);
	}

	[Fact]
	public void DownloadedStageDataLoadsFromTheFile()
	{
		// GameServer の応答は path=/hotel/stage.php&stage1=open&stage2=lock
		Download(server.Url + "stage.php?stage1=open&stage2=lock");

		DataFile.DataLoad();

		// The saved reply "path=/hotel/stage.php&stage1=open&stage2=lock" splits on '&' into three
		// entries, so the count is 3, not 2.
		Assert.Equal(3, DataFile.GetDataCount());
		Assert.Equal("open", DataFile.GetData("stage1"));
		Assert.Equal("lock", DataFile.GetData("stage2"));
	}

	[Fact]
	public void FailedDownloadKeepsTheOldFile()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Downloaded));
		File.WriteAllText(Downloaded, "stage1=open");
		// With nothing listening, the download fails, and the file written above must survive
		// unchanged.
		server.Stop();

		Download(server.Url + "stage.php?stage1=lock");

		Assert.Equal("stage1=open", File.ReadAllText(Downloaded));
	}

	[Fact]
	public void StandaloneLoadReplacesTheDataWithResourcesStageData()
	{
		DataFile.SetData("old", "1");

		DataFile.StandaloneDataLoad();

		// The entry set before the load is gone and reads as "", so the standalone load replaces
		// the table instead of merging into it.
		Assert.Equal("", DataFile.GetData("old"));
		Assert.Equal("Stage01", DataFile.GetData("firststage"));
		Assert.Equal("10", DataFile.GetData("stagecount"));
	}

	[Fact]
	public void LoadersRejectAnEntryWithoutEquals()
	{
		string dir = Path.Combine(datapath, "Resources");
		Directory.CreateDirectory(dir);
		// "broken" has no '='. Both the resources loader and the path overload of DataLoad are
		// expected to throw IndexOutOfRangeException on it.
		File.WriteAllText(Path.Combine(dir, "StageData.txt"), "stagecount=10&broken");
		Host.ResourcesPath = dir;

		Assert.Throws<IndexOutOfRangeException>(() => DataFile.StandaloneDataLoad());
		Assert.Throws<IndexOutOfRangeException>(() => DataFile.DataLoad(Path.Combine(dir, "StageData.txt")));
	}

	[Fact]
	public void FirstLoadCreatesAnEmptyFileAndCreateWritesSortedEntries()
	{
		string file = Path.Combine(datapath, "StageData", "StageData.txt");

		// With no file yet, the load creates an empty one and leaves zero entries.
		DataFile.DataLoad();
		Assert.Equal("", File.ReadAllText(file));
		Assert.Equal(0, DataFile.GetDataCount());

		DataFile.SetData("stage2", "lock");
		DataFile.SetData("stage1", "lock");
		// Setting an existing name overwrites it, so stage2 ends as "open". Create writes the
		// entries sorted by name and joined with '&': "stage1=lock&stage2=open".
		DataFile.SetData("stage2", "open");
		DataFile.Create();

		Assert.Equal("stage1=lock&stage2=open", File.ReadAllText(file));
		Assert.Equal("", DataFile.GetData("stage3"));
	}

	#endregion

	#region StageLocation

	static StageEventGroup Group(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<StageEventGroup>();
	}

	/// <summary>
	/// Builds Stage with children A and B, a group C nested under A, and an object 鍵 with a
	/// StageObjEvent under B. Init runs only after the whole tree exists.
	/// </summary>
	StageLocation Stage()
	{
		var stage = new GameObject("Stage").AddComponent<StageLocation>();
		var a = Group("A", stage.transform);
		Group("C", a.transform);
		var b = Group("B", stage.transform);
		var key = new GameObject("鍵");
		key.transform.parent = b.transform;
		key.AddComponent<StageObjEvent>();
		stage.Init();
		return stage;
	}

	[Fact]
	public void StageLocationGroupsScreensInNameOrderAndShowsOneAtATime()
	{
		var stage = Stage();
		// The nested C comes between A and B, so GroupList is A, C, B.
		Assert.Equal(new[] { "A", "C", "B" }, stage.GroupList.Select(g => g.ObjName).ToArray());
		Assert.Equal("鍵", stage.GetStageObject("鍵").name);

		// Index 2 is B, so only B is active. EventGroupActive(0) then leaves only A active.
		stage.FirstEventGroupActive(2);
		Assert.Equal(new[] { false, false, true }, stage.GroupList.Select(g => g.CacheGameObject.activeSelf).ToArray());

		stage.EventGroupActive(0);
		Assert.Equal(new[] { true, false, false }, stage.GroupList.Select(g => g.CacheGameObject.activeSelf).ToArray());
	}

	[Fact]
	public void StageLocationAnswersUnknownIdsAndNames()
	{
		var stage = Stage();

		// Only indexes 0 to 2 exist, so 3 gets the fallback tag.
		Assert.Equal("バグです", stage.StageTag(3));
		Assert.Null(stage.GetStageObject("扉"));
	}

	#endregion
}
