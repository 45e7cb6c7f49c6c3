/*
 * Decides whether a web-view ad package may be shown, then opens or closes it. Awake hides the
 * frame, restores the show rate and the package name from PlayerPrefs, and adds an install
 * checker. EnableDisplay checks the ad flag, the install check and a random roll, and loads the
 * page when all pass. Display and Close then switch the web view and the frame together.
 */
using UnityEngine;

public class ActPackage : MonoBehaviour
{
	public GameObject frame;
	public ActWebView actwebview;
	
	private bool view_stat = false;
	public bool ViewStat
	{
		get{ return view_stat; }
		set{ view_stat = value; }
	}

	private bool autoshow = false;

	private int rate = 0;
	private string installed = string.Empty;
	
	/// <summary>
	/// プラグイン
	/// </summary>
	private InstallCheckPlugin installcheck;
	
	void Awake ()
	{
		// フレームに登録されているオブジェクトは非表示にしておくこと
		if( frame.activeSelf )
		{
			frame.SetActive( false );
		}
		
		// DBから取得した情報を復元する
		rate      = PlayerPrefs.GetInt( "veldetroRate", 0 );
		installed = PlayerPrefs.GetString( "veldetroPackage", string.Empty );
		
		installcheck = gameObject.AddComponent<InstallCheckPlugin>();
	}

	void Start ()
	{
	}
	
	/// <summary>
	/// パッケージ表示出来るかどうかを判定する処理
	/// </summary>
	/// <returns>true:表示出来る</returns>
	public bool EnableDisplay()
	{
		if( !AdManager.IsAd )
		{
			return false;
		}
		
		// インストールされているかどうか
		if( installcheck.isInstalled(installed) == true )
		{
			Debug.LogWarning( "VeldeTro: already installed : package=" + installed );
			return false;
		}
		
		// レートによって広告を表示させるかどうか
		if( Random.Range(1,10) < rate )
		{
			// This branch runs when the integer roll of 1 to 9 is below rate. With rate 4 it
			// passes on 1, 2 or 3, a 3 in 9 chance; rate 0 never passes and 10 or more always
			// does. Only this branch loads the page, so Display relies on it having run.
			actwebview.Init();
			
			Debug.Log( "VeldeTro: Display OK" );
			return true;
		}
		
		Debug.Log( "VeldeTro: dont Displayed" );
		return false;
	}
	
	/// <summary>
	/// パッケージ表示演出開始処理
	/// </summary>
	public void Display()
	{
		Debug.Log( "VeldeTro:  Display start!!!!!!!" );
		
		// WebView表示
		if( actwebview != null )
		{
			actwebview.visible = true;
		}
		
		frame.SetActive( true );
	}
	
	/// <summary>
	/// パッケージ表示終了処理
	/// </summary>
	public void Close()
	{
		Debug.Log( "VeldeTro:  Close start!!!!!!!" );
		
		// WebView非表示
		if( actwebview != null )
		{
			actwebview.visible = false;
		}
		
		frame.SetActive( false );
	}
}
