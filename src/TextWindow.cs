/*
 * Runs a singleton dialogue window. TextSend prints each line one character at a time or all at
 * once and places speaker plates left or right. It waits for a tap between lines, runs each line's
 * hooks, then shows a close button and waits until that button is hidden. Tap handlers set
 * IsClick, which the coroutines read and reset. The close handlers set isclose, which cuts a
 * running TextSend short. stagegroup is fetched in Start, so TextSend must not run before Start.
 * EDTextSend is a plainer variant for the ending: no plates and no close button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TextWindow : Singleton<TextWindow>
{
	#region Fields

	[SerializeField] GameObject textwindow;
	[SerializeField] List<CharacterPlate> textplate;
	[SerializeField] FaceData facedata;
	[SerializeField] UILabel textlabel;
	[SerializeField] GameObject closebtn;
	[SerializeField] GameObject sendbtn;
	[SerializeField] GameObject ui_collbg;
	[SerializeField] GameObject next;

	[SerializeField] UIFont nomalfont;
	[SerializeField] UIFont ghostfont;

	StageGroup stagegroup;
	bool isclose;
	// テキストが流れているかどうか
	bool istextsend;

	/// <summary> 閉じるボタンのラベル </summary>
	UILabel closebtn_label;

	/// <summary> ユメのアイコン </summary>
	bool yumeicon;

	#endregion

	#region Properties

	public static bool IsLoad{ get; private set; }

	/// <summary>
	/// Hiding the window also resets every plate, hides the close button and turns stage object
	/// collision off. Showing it changes nothing else.
	/// </summary>
	public bool IsActive
	{
		get{ return this.textwindow.activeSelf; }
		set
		{
			bool _active = value;

			this.textwindow.SetActive( _active );

			if( ! _active )
			{
				this.PlateDisable();

				// 閉じるを無効にする
				this.IsCloseButtonActive = false;

				// 当たり判定を無効にする
				if( stagegroup != null )
					stagegroup.IsObjColl = false;
			}
		}
	}

	public bool IsUICollid
	{
		get{ return this.ui_collbg.activeSelf; }
		set{ this.ui_collbg.SetActive( value ); }
	}

	public bool IsClick { get; set; }

	public bool IsCloseButtonActive { get{ return this.closebtn.activeSelf; } set{ this.closebtn.SetActive( value ); } }
	public bool IsSendButtonActive  { get{ return this.sendbtn.activeSelf; } set{ this.sendbtn.SetActive( value ); } }

	public string TextLabel
	{
		get{ return this.textlabel.text; }
		set{ this.textlabel.text = value; }
	}

	public GameObject Frame { get{ return this.textwindow; } }

	public GameObject CloseButton { get{ return this.closebtn; } }

	#endregion

	#region Init

	/// <summary>
	/// Caches the first child of the close button, in name order, that has a UILabel. TextSend uses
	/// it to set "次へ" or "閉じる", and OnTextWindowClose uses it to pick the sound.
	/// </summary>
	void Awake()
	{
		// ウインドウの文字情報
		foreach( Transform _child in closebtn.transform.Cast<Transform>().OrderBy( t => t.name ) )
		{
			var _label = _child.GetComponent<UILabel>();

			if( _label != null )
			{
				this.closebtn_label = _label;
				break;
			}
		}
	}

	void Start()
	{
		// ステージグループ
		stagegroup = Singleton<StageGroup>.Instance;

		// Each plate must be initialized before Plates or PlateColor touch its UI parts.
		for( int _i = 0, _max = textplate.Count; _i < _max; _i++ )
			textplate[_i].Init();
			
		//テキストウィンドウを非表示にする
		if( this.IsActive )
			this.IsActive = false;
	}

	#endregion

	#region 送る

	// 文字を送る
	public IEnumerator TextSend( List<TextData.Data.Content.Line> textlist, float sendtime, bool isend_uicoll = false, System.Func<IEnumerator> startmetod = null, System.Func<IEnumerator> endmetod = null )
	{
		// Resets state for a new run. isclose is cleared so a close from an earlier run does not
		// stop this one.
		this.IsSendButtonActive   = false;
		this.IsCloseButtonActive  = false;
		this.IsUICollid           = true;
		// 当たり判定を有効にする
		this.stagegroup.IsObjColl = true;
		this.textwindow.collider2D.enabled = true;
		isclose                            = false;

		//テキストウィンドウを表示させる
		this.TextLabel      = string.Empty;
		// The bottom toolbar is hidden only when this call opens the window.
		if( ! this.IsActive )
		{
			this.IsActive = true;
			// UIを非表示
			Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive( ToolBar.Type.Bottom );
		}

		// A null list shows a message and ends at once. No close button appears, and collision
		// stays on.
		if( textlist == null )
		{
			this.TextLabel = PublicMethod.StringBuild( "テキストデータがありません " );
			yield break;
		}

		if( startmetod != null )
			yield return StartCoroutine( startmetod() );

		// 文を送る座標
		for( int _i = 0, _max = textlist.Count; _i < _max; _i++ )
		{
			// 当たり判定を有効にする
			if( ! this.textwindow.collider2D.enabled )
				this.textwindow.collider2D.enabled = true;

			var _linedata = textlist[_i];
			var _linetext = _linedata.text;
			
			// キャラクター
			Plates( _linedata );

			// テキスト送りの文字がクリックされたら
			if( isclose )
			{
				// 文字をクリアする
				this.TextLabel = string.Empty;

				// 当たり判定を無効にする
				if( stagegroup.IsObjColl )
					stagegroup.IsObjColl = false;

				// Leaves the line loop after a close. endmetod and the close-button steps below
				// still run.
				break;
			}

			// 書き出し開始
			if( _linedata.LinestartAction != null )
				_linedata.LinestartAction();

			// 一行すべてを出す場合
			if( _linedata.IsLine )
				this.TextLabel = _linetext;
			// 文字を一文字づつ出す
			else
			{
				/// 文字の長さ分回る
				for( int _k = 0; _k < _linetext.Length; _k++ )
				{
					// 文字を送る
					this.TextLabel += _linetext[_k].ToString();

					// テキスト送りの文字がクリックされたら
					if( isclose )
					{
						// 文字をクリアする
						this.TextLabel = string.Empty;

						// 当たり判定を無効にする
						if( stagegroup.IsObjColl )
							stagegroup.IsObjColl = false;

						break;
					}

					// クリックされたら
					if( this.IsClick )
					{
						// 文字列を全文出す
						this.TextLabel = _linetext;
						// A tap while typing completes the line. IsClick is cleared just after
						// this, so the same tap does not also skip the wait for the next line.
						break;
					}

					// 文字を送る時間
					yield return new WaitForSeconds( sendtime );
				}
			}

			this.IsClick = false;

			next.SetActive( _i < textlist.Count - 1 );

			if( ! _linedata.IsLine )
				this.IsSendButtonActive = _i < textlist.Count - 1;
			else
				this.textwindow.collider2D.enabled = false;

			// On the last line, IsClick is preset to true so the tap wait below ends at once.
			// ui_collbg takes the caller's isend_uicoll.
			if( _i >= textlist.Count - 1 )
			{
				this.IsUICollid         = isend_uicoll;
				this.IsSendButtonActive = false;
				this.IsClick            = true;
			}

			this.textwindow.collider2D.enabled = false;

			// The line-end action runs first, then the line-end coroutine is awaited. Without one,
			// a single frame passes.
			if( _linedata.LineendAction != null )
				_linedata.LineendAction();
			
			// 行終了コルーチン
			if( _linedata.LineendCoroutine != null )
				yield return StartCoroutine( _linedata.LineendCoroutine() );
			else
				yield return null;

			// クリックをするまで
			while( ! this.IsClick )
			{
				// テキスト送りの文字がクリックされたら
				if( isclose )
				{
					// 文字をクリアする
					this.TextLabel = string.Empty;

					// 当たり判定を無効にする
					if( stagegroup.IsObjColl )
						stagegroup.IsObjColl = false;
					// This break only leaves the wait. The isclose check at the top of the next
					// pass then ends the line loop.
					break;
				}

				yield return null;
			}

			this.IsSendButtonActive = false;

			next.SetActive( false );

			// 最終行になる前に空白にする
			if( _i < textlist.Count - 1 )
				this.TextLabel = string.Empty;

			this.IsClick = false;

			// イベントがあったら
			if( _linedata.ClickEvent != null )
				yield return StartCoroutine( _linedata.ClickEvent() );
		}

		if( endmetod != null )
			yield return StartCoroutine( endmetod() );
		else
			yield return null;

		// The close label reads "次へ" when the location name contains "屋上", and "閉じる" otherwise.
		if( Singleton<StageGroup>.Instance != null )
		{
			// 屋上か
			if( Singleton<StageGroup>.Instance.Location.Contains( "屋上" ) )
				closebtn_label.text = "次へ";
			else
				closebtn_label.text = "閉じる";
		}

		// 閉じるを有効にする
		this.IsCloseButtonActive = true;

		yield return null;

		// After this the coroutine waits until the close button is hidden. Setting IsActive to
		// false does that, so a caller awaiting TextSend resumes only once the window closes.
		this.IsUICollid = isend_uicoll;

		// 閉じるがアクティブの間は待つ
		while( this.IsCloseButtonActive )
			yield return null;
	}

	#endregion

	#region キャラクター

	/// <summary>
	/// Index 0 is the left plate and 1 is the right one. An empty name, "無" or PointType.None hides
	/// all plates and skips the tinting.
	/// </summary>
	void Plates( TextData.Data.Content.Line linedeta )
	{
		// テキストが右か左か
		int _point = 0;
		if( linedeta.pointtype == TextPlate.PointType.Right )
			_point = 1;

		// プレートが無いとき
		if( string.IsNullOrEmpty( linedeta.platename ) || linedeta.platename == "無" || linedeta.pointtype == TextPlate.PointType.None )
		{
			this.PlateDisable();
			return;
		}
		else
		{
			this.FontChange( linedeta );

			// 名前もしくはプレート変更
			this.AppliSetting( linedeta.platename );
			// AppliSetting runs before PlateChange, so PlateChange can show again what
			// AppliSetting hid.
			this.textplate[_point].PlateChange( linedeta, this.facedata );
		}

		// プレートの色
		for( int _i = 0, _max = textplate.Count; _i < _max; _i++ )
			this.textplate[_i].PlateColor( _i != _point );
	}

	// プレートを消す
	public void PlateOff( int point, string charatag )
	{
		this.textplate[point].PlateOff( charatag );
	}

	/// <summary> アプリ用 </summary>
	void AppliSetting( string platename )
	{
		// 名前
		if( platename == "ゆめ" )
		{
			// When "ゆめ" speaks twice in a row, her character and name plate are hidden on every
			// plate before the new line is set.
			if( yumeicon )
			{
				for( int _i = 0, _max = textplate.Count; _i < _max; _i++ )
				{
					textplate[_i].GetCharacter( "ゆめ" ).IsActive      = false;
					textplate[_i].GetCharacter( "ゆめ" ).Nameplate.IsActive = false;
				}
			}
			yumeicon = true;
		}
		else
			yumeicon = false;
	}

	void FontChange( TextData.Data.Content.Line linedeta )
	{
		string _text = linedeta.text;

		// A line matched by MultipleContains against these phrases gets the ghost font in red. Any
		// other line gets the normal font in white. A missing font leaves the label as it is.
		if( _text.MultipleContains( new[] { "捕マエタァァ…", "アノ子ガ待ッテイルノヨ…", "サァ逝キマショウ", "ウフフ･･･コレデ、邪魔ハイナクナッタ…" } ) )
		{
			if( ghostfont != null )
			{
				textlabel.bitmapFont = ghostfont;
				textlabel.color      = Color.red;
			}
		}
		else
		{
			if( nomalfont != null )
			{
				textlabel.bitmapFont = nomalfont;
				textlabel.color      = Color.white;
			}
		}
	}

	/// <summary> 全キャラクターを消す </summary>
	public void PlateDisable()
	{
		// Re-running Init hides each plate, which is how all plates are cleared.
		for( int _i = 0, _max = textplate.Count; _i < _max; _i++ )
			this.textplate[_i].Init();
	}

	#endregion

	#region テキストウィンドウ計

	// 次の文へ
	public void OnTextWindowFrame()
	{
		AudioController.Play( "タップ" );
		// Sets the flag that TextSend and EDTextSend read to finish typing or to move past a line.
		this.IsClick = true;
	}

	// 次の文へ
	public void OnNextText()
	{
		AudioController.Play( "タップ" );
		this.IsClick = true;
	}

	// 閉じる
	public void OnTextWindowClose()
	{
		// Sets isclose so a running TextSend stops. Hiding the window hides the close button,
		// which ends TextSend's final wait. The toolbar comes back except when the location
		// contains "エレベーター内" or "屋上".
		if( closebtn_label.text == "次へ" )
			AudioController.Play( "タップ" );
		else
			AudioController.Play( "閉じる" );

		this.textwindow.collider2D.enabled = true;
		if( stagegroup != null )
			stagegroup.IsObjColl = false;
		isclose       = true;
		IsActive = false;
		IsClick  = false;

		this.TextLabel = string.Empty;

		// UIを表示
		if( Singleton<StageGroup>.Instance != null && ! Singleton<StageGroup>.Instance.Location.Contains( "エレベーター内" ) && ! Singleton<StageGroup>.Instance.Location.Contains( "屋上" ) )
			Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive( ToolBar.Type.Bottom );
	}

	//音制御なし
	public void TextWindowClose( bool isobjcoll, bool issound = true )
	{
		// Does nothing if the window is already closed. The caller chooses the stage collision
		// state and whether a sound plays. Only "エレベーター内" keeps the toolbar hidden here.
		if( ! this.IsActive )
			return;

		if( issound )
			AudioController.Play( "閉じる" );

		this.textwindow.collider2D.enabled = true;

		if( stagegroup != null )
			stagegroup.IsObjColl = isobjcoll;

		isclose                  = true;
		IsActive = false;
		IsClick  = false;

		this.TextLabel = string.Empty;

		// UIを表示
		if( Singleton<StageGroup>.Instance != null && ! Singleton<StageGroup>.Instance.Location.Contains( "エレベーター内" ) )
			Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive( ToolBar.Type.Bottom );
	}

	public void OnTextWindowObjClose()
	{
		// Leaves isclose as it is, so a running TextSend keeps going. Hiding the window still
		// hides the close button.
		IsActive = false;
		IsClick  = false;
		TextLabel = string.Empty;
	}
	#endregion

	#region エンディング用
	public IEnumerator EDTextSend( List<TextData.Data.Content.Line> textlist, float sendtime, System.Func<IEnumerator> lineend )
	{
		// Opens the window without touching the toolbar, collision or plates.
		if( ! IsActive )
			IsActive = true;

		if( textlist == null )
		{
			TextLabel = PublicMethod.StringBuild( "テキストデータがありません " );
			yield break;
		}

		TextLabel = string.Empty;

		for( int _i = 0, _max = textlist.Count; _i < _max; _i++ )
		{
			textwindow.collider2D.enabled = true;

			var _linedata = textlist[_i];
			var _linetext = _linedata.text;
			string _platename = _linedata.platename;
			int _point = _linedata.pointtype == TextPlate.PointType.Left ? 0 : 1;

			/// 文字の長さ分回る
			for( int _k = 0, _max2 = _linetext.Length; _k < _max2; _k++ )
			{
				// 文字を送る
				TextLabel += _linetext[_k].ToString();

				// クリックされたら
				if( IsClick )
				{
					// 文字列を全文出す
					TextLabel = _linetext;
					break;
				}

				// 文字を送る時間
				yield return new WaitForSeconds( sendtime );
			}

			// Every line, the last one included, waits for a tap. The reset keeps a tap that
			// finished the typing from also skipping this wait.
			IsClick = false;
			next.SetActive( true );
			while( ! IsClick )
				yield return null;

			next.SetActive( false );

			// The last line stays on screen, and only the window collider is turned off.
			if( _i < textlist.Count - 1 )
				TextLabel = string.Empty;
			else
				textwindow.collider2D.enabled = false;

			IsClick = false;

			// The awaited ClickEvent runs before the ClickActionEvent.
			if( _linedata.ClickEvent != null )
				yield return StartCoroutine( _linedata.ClickEvent() );

			if( _linedata.ClickActionEvent != null )
				_linedata.ClickActionEvent();
		}

		if( lineend != null )
			yield return StartCoroutine( lineend() );
		else
			yield return null;
	}

	#endregion
}
