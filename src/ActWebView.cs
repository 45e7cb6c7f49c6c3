/*
 * Owns one WebViewObject that shows an ad page over this object's renderer. Awake creates it with
 * a callback that only logs messages from the page. Init builds the page address from the server
 * base URL, loads it and fits the view's margins to the renderer's bounds on screen. The visible
 * property then shows or hides the view.
 */
using UnityEngine;
using System;

public class ActWebView : MonoBehaviour
{
	private bool _visible = false;
	public bool visible
	{
		// ここを抜けるときにweb表示オンオフ
		set{
			_visible	= value;
			if( webviewobj != null )
			{
				webviewobj.SetVisibility( _visible );
			}
		}
		get{ return _visible; }
	}
	
	private WebViewObject webviewobj;
	private tk2dCameraAnchor	anchor;

	void Awake ()
	{
		// WebViewObject生成
		if( webviewobj == null )
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init ((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
				return;
			});
		}
	}
	
	public void Init()
	{
		WebViewCreate();
	}
	
	/// <summary>
	/// Webviewオブジェクト初期化・生成処理
	/// </summary>
	private void WebViewCreate()
	{
		string url = PublicMethod.StringBuild(
			ServerExamination.BaseURL,
			"adview.php",
			"?os=", "android",
			"&version=", "102" );
		
		Debug.Log( "ActWebViewURL------>URL：" + url );
		
		// url先をロード
		try
		{
			webviewobj.LoadURLWithData( url );
			// レイアウトに合わせてwebViewのマージンをセット
			try
			{
				// Each margin is the pixel distance from a screen edge to the renderer's bounds,
				// rounded up. With max x at screen x 980.4 on a 1080-wide screen, the right margin
				// is 1080 - 981 = 99.
				int _left = Mathf.CeilToInt( Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(renderer.bounds.min.x,0,0)).x );
				int _bottom = Mathf.CeilToInt( Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(0,renderer.bounds.min.y,0)).y );
				
				int _right = Screen.width - Mathf.CeilToInt( Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(renderer.bounds.max.x,0,0)).x );
				int _top = Screen.height - Mathf.CeilToInt( Singleton<AdManager>.Instance.AdCamera.WorldToScreenPoint(new Vector3(0,renderer.bounds.max.y,0)).y );
				
				Debug.Log("ActWebView-->/_left=" + _left + "/_top=" + _top + "/_right=" + _right + "/_bottom=" + _bottom);
				// Argument order is left, top, right, bottom.
				webviewobj.SetMargins( _left, _top, _right, _bottom );
			}
			catch( Exception e )
			{
				// A failure at either stage destroys this GameObject at once, which ends the ad
				// view.
				DestroyImmediate( gameObject );
				Debug.LogError( PublicMethod.StringBuild("ActWebView----->SetMargins Err!!!\n", e.Message) );
			}
		}
		catch( Exception e )
		{
			DestroyImmediate( gameObject );
			Debug.LogError( PublicMethod.StringBuild("ActWebView----->LoadURLWithData Err!!!\n", e.Message) );
		}
	}
}
