/*
 * Runs the screenshot and share panels. Awake hides both panels, turns off the uicoll blocker and
 * the ClipBoard object, and enables the menu close button. OnScreenShot turns on uicoll, captures
 * the screen into a sprite and shows the screenshot panel after a flash. OnSNS hides the rectangle
 * ad and the menu close button and shows the share panel. OnClose undoes either path: it brings
 * back the ad that belongs to whichever panel was open and hides that panel.
 */
using System.Collections;
using System.Linq;

using UnityEngine;

public class Share : MonoBehaviour
{
	#region Fields

	[SerializeField] GameObject uicoll = null;
	[SerializeField] Menu menu = null;
	[SerializeField] ScreenShotObj screenshot = null;
	[SerializeField] ShareObj shareobj = null;

	#endregion

	#region Properties

	/// <summary>
	/// Reads true if either panel is shown. Setting it shows or hides both panels together.
	/// </summary>
	public bool IsActive
	{
		get { return screenshot.IsActive || shareobj.IsActive; }
		set
		{
			screenshot.IsActive = value;
			shareobj.IsActive   = value;
		}
	}

	public bool IsUICollActive
	{
		get { return uicoll.activeSelf; }
		set { uicoll.SetActive( value ); }
	}

	public bool IsMenuCloseActive
	{
		// With no Menu assigned this reads false and the setter does nothing, so Awake's check
		// runs harmlessly.
		get { return menu != null ? menu.IsCloseButton : false; }
		set
		{
			if( menu != null )
				menu.IsCloseButton = value;
		}
	}

	#endregion

	#region Init

	void Awake()
	{
		// 画面が表示されていたら非表示にする
		if( this.IsActive )
			this.IsActive = false;

		// 当たり判定が有効なら無効にする
		if( this.IsUICollActive )
			this.IsUICollActive = false;

		if( !this.IsMenuCloseActive )
			this.IsMenuCloseActive = true;

		// Hides every grandchild named "ClipBoard" under a child named "Frame" of the screenshot
		// panel. The name ordering does not affect which objects are found.
		foreach( var _child in screenshot.GetTransform.Cast<Transform>().OrderBy( t => t.name ) )
		{
			if( _child.name == "Frame" )
			{
				foreach( var _grandchild in _child.Cast<Transform>().OrderBy( t => t.name ) )
				{
					if( _grandchild.name == "ClipBoard" )
						_grandchild.SetActive( false );
				}
			}
		}
	}

	#endregion

	#region Share

	/// <summary> スクショボタン </summary>
	public void OnScreenShot()
	{
		// 当たり判定を無効にする
		this.IsUICollActive = true;

		// The capture is started, not awaited, inside IScreenShot, so capture and flash run side
		// by side.
		StartCoroutine( IScreenShot() );
	}

	/// <summary>
	/// The capture coroutine runs alongside the flash fade. Only the fade is awaited, and the panel
	/// is shown from the fade's callback.
	/// </summary>
	IEnumerator IScreenShot()
	{
		// スクリーンショットを撮る
		StartCoroutine( ScreenShot.ITakeScreenShot( () => {

			if( AdManager.Instance != null )
				AdManager.Instance.BannerHide( string.Empty );

			var _texture2D = ScreenShot.LoadScreenShot( 480 ) as Texture2D;
			// Scales the screen width to the capture height. With Size 580 on a 1080x1920 screen:
			// 580/1920*1080 = 326.25, truncated to 326, giving a 326x580 rect. On a 1920x1080
			// screen the width is 580.
			var _width     = (int)( ( (float)this.screenshot.Size / Mathf.Max( Screen.width, Screen.height ) )* Screen.width );
			var _newFigure = Sprite.Create( _texture2D, new Rect( 0, 0, _width, this.screenshot.Size ), Vector2.zero, 100f );

			// Point filtering keeps the downscaled capture crisp. Apply pushes the change to the
			// texture.
			_newFigure.texture.filterMode = FilterMode.Point;
			_newFigure.texture.Apply();
			this.screenshot.GetScreenShot.sprite2D = _newFigure;
			this.screenshot.GetScreenShot.MakePixelPerfect();


		}, this.screenshot.Size ) );
		// 撮影エフェクト
		yield return StartCoroutine( Singleton<FadeManager>.Instance.TransFade( screenshot.TakeFlash, () => {

			AudioController.Play( "撮影" );
			// 画面を表示させる
			this.screenshot.IsActive = true;

		} ) ); // 画面を表示させる
	}

	/// <summary> シェアボタン </summary>
	public void OnSNS()
	{
		if( AdManager.Instance != null )
			AdManager.Instance.RectangleHide( string.Empty );

		// 当たり判定を無効にする
		IsUICollActive = true;

		// 画面を表示させる
		shareobj.IsActive = true;

		this.IsMenuCloseActive = false;
	}

	/// <summary> 閉じるボタン </summary>
	public void OnClose()
	{
		AudioController.Play( "閉じる" );

		// 当たり判定を有効にする
		this.IsUICollActive    = false;
		this.IsMenuCloseActive = true;

		// スクリーンショットを表示していたら
		if( this.screenshot.IsActive )
		{
			if( AdManager.Instance != null )
				AdManager.Instance.BannerShow( "下段バナー" );
			// スクリーンショットを非表示にする
			this.screenshot.IsActive = false;
		}

		// スクリーンショットの共有が有効なら
		if( this.shareobj.IsActive )
		{
			// スクリーンショットの共有を非有効
			this.shareobj.IsActive = false;

			// The rectangle ad comes back after a 0.1 second delay, not in the same frame the
			// share panel closes.
			CoroutineCommon.CallWaitForSeconds( 0.1f, () => {

				if( AdManager.Instance != null )
					AdManager.Instance.RectangleShow( string.Empty );

			} );
		}
	}

	public void OnClipBoardCopy()
	{
		ClipBoardHelper.ClipBoard = "テスト1";
	}

	#endregion

	#region Class

	/// <summary> スクリーンショットオブジェクト </summary>
	[System.Serializable]
	public class ScreenShotObj
	{
		[SerializeField] GameObject obj = null;
		[SerializeField] UI2DSprite screenshot = null;
		/// <summary>
		/// Serves as the capture size passed to ITakeScreenShot and as the sprite height.
		/// </summary>
		[SerializeField] int size = 580;
		/// <summary>
		/// Duration passed to the flash fade.
		/// </summary>
		[SerializeField] float takeflash = 0.05f;

		public Transform GetTransform{ get{ return this.obj.transform; } }
		public bool IsActive{ get{ return this.obj.activeSelf; } set{ this.obj.SetActive( value ); } }
		public int Size{ get{ return this.size; } }
		public float TakeFlash{ get{ return this.takeflash; } }
		public UI2DSprite GetScreenShot{ get{ return this.screenshot; } }
	}

	/// <summary> 共有のオブジェクト </summary>
	[System.Serializable]
	public class ShareObj
	{
		[SerializeField] GameObject shareobj = null;

		public bool IsActive{ get{ return this.shareobj.activeSelf; } set{ this.shareobj.SetActive( value ); } }
	}

	#endregion
}
