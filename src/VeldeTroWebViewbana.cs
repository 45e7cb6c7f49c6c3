/*
 * Opens a banner ad WebViewObject over the scene object named ActbanaBase. On Start, WebIconDisp
 * measures that object's width on screen and builds the page address from the serialized URL and
 * saved settings. It then creates a separate named GameObject for the view, unless one already
 * exists. The visibility methods and iconDestory then act on it.
 */
using UnityEngine;

//WebViewObject用クラス。
public class VeldeTroWebViewbana : MonoBehaviour {

	// OSタイプ
	enum OS 
	{
		Android = 1,
		iOS = 2,
	}

	[SerializeField] OS os;
	public int AID;
	public bool automaticDisplay = false;
	public string UrlAdWebViewbana;
	WebViewObject webViewObjectbana;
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
		Adobject   =  GameObject.Find("ActbanaBase");

		// The renderer's width on screen in pixels is scaled by the saved DpiRatio. A span from 40
		// to 1040 at ratio 1 gives 1000.
		int _size = (int)( ( Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x -
		                     Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x,0,0)).x ) *
		                     PlayerPrefs.GetFloat( "DpiRatio" ) );
		
		// 開始済みでなければ
		if( GameObject.Find ("webViewObjectbana") == null )
		{
			Debug.Log("AdWebViewbana==DispStart");
			// The query is added to a copy of the serialized field, so a later call builds the same URL.
			string url = UrlAdWebViewbana + 
				"?bkcolor=000000" +
					"&os=" + (int)os +
					"&aid=" + AID + 
					"&device=" + PlayerPrefs.GetString( "Device" ) + 
					"&iconsize=" + _size;
			
			Debug.Log("UrlAdWebViewbana==" + url);
			
			// The name given here is the one the lookup above checks, so later calls find this
			// object and create nothing.
			webViewObjectbana = new GameObject("webViewObjectbana").AddComponent<WebViewObject>();
			webViewObjectbana.Init ((msg) => {
				Debug.Log(string.Format( "CallFromJS[{0}]", msg) );
			});
			
			webViewObjectbana.LoadURLWithData( url );
			
			// Each margin is measured from a screen edge to the renderer's bounds, so the page
			// fills the object's rectangle on screen.
			webViewObjectbana.SetMargins(
				(int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.min.x,0,0)).x,
				Screen.height - (int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.max.y,0)).y,
				Screen.width - (int)Camera.main.WorldToScreenPoint(new Vector3(Adobject.renderer.bounds.max.x,0,0)).x,
				(int)Camera.main.WorldToScreenPoint(new Vector3(0,Adobject.renderer.bounds.min.y,0)).y );
			
			if( automaticDisplay == true )
			{
				webViewObjectbana.SetVisibility( true );
			}
		}
	}
	public void  VisibilityOff()
	{
		webViewObjectbana.SetVisibility( false );
	}
	public void  VisibilityOn()
	{
		webViewObjectbana.SetVisibility( true );
	}
	
	public void iconDestory()
	{
		// This destroys whichever object carries that name, and webViewObjectbana is not cleared
		// afterwards.
		Destroy( GameObject.Find("webViewObjectbana") );
	}
}
