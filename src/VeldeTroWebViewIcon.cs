/*
 * Opens an icon ad WebViewObject over the scene object named ActiconBase. On Start, WebIconDisp
 * measures that object's width on screen and builds the page address from the serialized URL and
 * saved settings. It then creates a new GameObject holding the view, unless one with the same name
 * already exists. The visibility methods and iconDestory then act on that view.
 */
using UnityEngine;

//WebViewObject用クラス。
public class VeldeTroWebViewIcon : MonoBehaviour
{
	// OSタイプ
	enum OS
	{
		Android = 1,
		iOS = 2,
	}

	[SerializeField] OS os;
	public int AID;
	public bool automaticDisplay = false;
	public string UrlAdWebViewIcon;
	WebViewObject webViewObjectIcon;
	GameObject Adobject;
	
	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		WebIconDisp();
	}

	public void WebIconDisp()
	{
		Adobject    = GameObject.Find("ActiconBase");

		// This is the width in pixels between the renderer's min and max x, times the saved
		// DpiRatio. A span from 100 to 260 at 1.5 gives 240.
		int _size = (int)( ( Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x -
		                     Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x,0,0)).x ) *
		                     PlayerPrefs.GetFloat( "DpiRatio" ) );
		
		// 開始済みでなければ
		if( GameObject.Find ("webViewObjectIcon") == null )
		{
			Debug.Log("AdWebViewIcon==DispStart");
			// The query string is added to a copy of the field, so a later call builds the same URL.
			string url = UrlAdWebViewIcon + 
				"?bkcolor=000000" +
					"&os=" + (int)os +
					"&aid=" + AID + 
					"&device=" + PlayerPrefs.GetString( "Device" ) + 
					"&iconsize=" + _size;

			Debug.Log("UrlAdWebViewIcon==" + url);
			
			// Giving the new object this name is what the lookup above checks, so a second call
			// finds it and skips creation.
			webViewObjectIcon = new GameObject("webViewObjectIcon").AddComponent<WebViewObject>();
			webViewObjectIcon.Init ((msg) => {
				Debug.Log(string.Format( "CallFromJS[{0}]", msg) );
			});
			
			webViewObjectIcon.LoadURLWithData( url );
			
			// The margins are the distances from each screen edge to the renderer's bounds, so the
			// view covers the object's rectangle on screen.
			webViewObjectIcon.SetMargins(
				(int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x,0,0)).x,
				Screen.height - (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.max.y,0)).y,
				Screen.width - (int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x,
				(int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.min.y,0)).y );
			
			if( automaticDisplay == true )
			{
				webViewObjectIcon.SetVisibility( true );
			}
		}
	}
	public void  VisibilityOff()
	{
		// This uses the field that is set only when this instance created the view.
		webViewObjectIcon.SetVisibility( false );
	}
	public void  VisibilityOn()
	{
		webViewObjectIcon.SetVisibility( true );
	}

	public void iconDestory()
	{
		Destroy( GameObject.Find("webViewObjectIcon") );
	}
}
