// Device metrics (DeviceInfo through the Android bridge stand-in), the clipboard
// (ClipBoardHelper) and the language list's refresh (LanguageSelection), run on the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DeviceTests : IDisposable
{
	readonly string datapath = Path.Combine(Path.GetTempPath(), "DeviceTests-" + Guid.NewGuid().ToString("N"));

	public DeviceTests()
	{
		Directory.CreateDirectory(datapath);
		Host.DebugLog = null;
		Host.DataPath = datapath;
		Host.Reset();
	}

	public void Dispose()
	{
		Host.ApiLevel = 23;
		Host.Clipboard = null;
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	#region DeviceInfo

	/// <summary>
	/// DeviceInfo reads the display once per run (static constructor), so each device starts the
	/// game afresh in its own application domain.
	/// </summary>
	static void StartOnDevice()
	{
		var domain = AppDomain.CurrentDomain;
		Host.DebugLog = null;
		Host.DataPath = (string)domain.GetData("data");
		Host.Dpi = (int)domain.GetData("dpi");
		Host.ScreenWidth = (int)domain.GetData("width");
		Host.ScreenHeight = (int)domain.GetData("height");
		domain.SetData("Dpi", DeviceInfo.Dpi);
		domain.SetData("DpiRatio", DeviceInfo.DpiRatio);
		domain.SetData("WebDpiRatio", DeviceInfo.WebDpiRatio);
		domain.SetData("IsTablet", DeviceInfo.IsTablet);
		domain.SetData("stored", PlayerPrefs.GetInt("Dpi") + " " + PlayerPrefs.GetFloat("WebDpiRatio") + " " + PlayerPrefs.GetString("istablet"));
	}

	[Theory]
	[InlineData(480, 1080, 1920, 0.333f, 3f, false)]   // 5.5 インチ、一覧にある密度
	[InlineData(213, 800, 1280, 1f, 1f, true)]         // 7.1 インチ、一覧にない密度
	public void DeviceInfoTurnsDisplayMetricsIntoRatiosAndATabletFlag(int dpi, int width, int height, float ratio, float webratio, bool tablet)
	{
		var domain = AppDomain.CreateDomain("device", null, AppDomain.CurrentDomain.SetupInformation);
		try
		{
			domain.SetData("data", datapath);
			domain.SetData("dpi", dpi);
			domain.SetData("width", width);
			domain.SetData("height", height);
			domain.DoCallBack(StartOnDevice);

			Assert.Equal(dpi, domain.GetData("Dpi"));
			Assert.Equal(ratio, domain.GetData("DpiRatio"));
			Assert.Equal(webratio, domain.GetData("WebDpiRatio"));
			Assert.Equal(tablet, domain.GetData("IsTablet"));
			Assert.Equal(dpi + " " + webratio + " " + (tablet ? "true" : "false"), domain.GetData("stored"));
		}
		finally
		{
			AppDomain.Unload(domain);
		}
	}

	#endregion

	#region ClipBoardHelper

	[Theory]
	[InlineData(23)]   // setPrimaryClip
	[InlineData(10)]   // API 11 未満は setText
	public void CopyReachesTheDeviceClipboard(int apilevel)
	{
		Host.ApiLevel = apilevel;

		ClipBoardHelper.ClipBoard = "ホテルからの脱出";
		Host.Step();   // runOnUiThread runs on the device's UI thread after ExportString has returned

		Assert.Equal("ホテルからの脱出", Host.Clipboard);
	}

	#endregion

	#region LanguageSelection

	[Fact]
	public void LanguageRefreshSelectsTheStoredLanguageWithoutDuplicates()
	{
		PlayerPrefs.SetString("Language", "Japanese");
		var go = new GameObject("Language");
		var list = go.AddComponent<UIPopupList>();
		var selection = go.AddComponent<LanguageSelection>();

		selection.Refresh();

		Assert.Equal(new[] { "English", "Japanese" }, list.items.ToArray());
		Assert.Equal("Japanese", list.value);
	}

	#endregion
}
