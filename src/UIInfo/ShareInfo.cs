/*
 * Fetches share text from the server and shows screenshots for sharing. Init clears ShareText and
 * starts ShareTextDL. That coroutine posts to share/str.php and stores the reply on success. It
 * then shows the android text area and fills the input. On any failure it logs and returns,
 * leaving the area hidden and ShareText empty. OnShare shows the last saved capture, while
 * OnScreenShotShare takes a fresh 480 capture first.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace UIInfo
{
	public class ShareInfo : BaseUIInfo
	{
		#region Fields

		[SerializeField] GameObject colliderbg = null;
		[SerializeField] UITexture screenshot = null;
		[SerializeField] ShareButton button = null;
		[SerializeField] UIInput android_label = null;

		#endregion

		#region Properties

		public string ShareText{ get; private set; }

		#endregion

		#region Init

		/// <summary> 初期化 </summary>
		public override void Init()
		{
			this.ShareText = string.Empty;

			// Started by name, so StopCoroutine("ShareTextDL") can cancel it.
			StartCoroutine( "ShareTextDL" );
		}

		public void SetShareText()
		{
			android_label.value = this.ShareText;
		}

		/// <summary> シェアする文章を読み込む </summary>
		IEnumerator ShareTextDL()
		{
			var form      = new WWWForm();
			// Adding a form field makes WWW send a POST instead of a GET.
			form.AddField( "com", 0 );

			var texturl = PublicMethod.StringBuild( ServerExamination.BaseURL, "share/str.php", "?os=android" );
			using (WWW www = new WWW( texturl, form ))
			{
				yield return www;

				// ダウンロード失敗
				try
				{
					// The reply is used only when the request finished with an empty error.
					if( www.isDone && string.IsNullOrEmpty( www.error ) )
						this.ShareText = www.text;
					else
					{
						Debug.Log( www.error );

						yield break;
					}
				}
				catch( System.Exception e )
				{
					Debug.LogError( e.Message );

					yield break;
				}
			}

			//テキストエリアのオブジェクトを表示させる
			button.android.SetActive( true );

			//ラベルに置いていく
			SetShareText();
		}

		#endregion

		#region Share

		public void OnShare()
		{
			//スクリーンショットテクスチャー
			// Reads back the most recently saved capture without taking a new one.
			ShareOpne( ScreenShot.LoadScreenShot( 480 ) );
		}

		/// <summary> スクリーンショットを撮る </summary>
		public void OnScreenShotShare()
		{
			// Captures at 480 and loads at the same size, so the shown texture matches what was
			// just taken.
			StartCoroutine( ScreenShot.ITakeScreenShot( () => {
			
				ShareOpne( ScreenShot.LoadScreenShot( 480 ) );

			}, 480 ) ); // スクリーンショットを撮る
		}

		void ShareOpne( Texture _screenshot )
		{
			AudioController.Play( "ボタン" );
			//スクリーンショットを表示する
			screenshot.mainTexture = _screenshot;
			// MakePixelPerfect sizes the widget to the texture's own pixel size.
			screenshot.MakePixelPerfect();
		}

		#endregion

		#region Class

		[System.Serializable]
		public class ShareButton
		{
			public GameObject android;
			public GameObject ios;
		}

		#endregion
	}
}
