using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面のフェード
/// ・画面を覆う NGUI のスプライト（fade）のアルファを動かす
/// ・NowLoadingLabel は読み込み中の表示
/// ・シーンをまたいで残る。シーンに無ければ static メソッドが作る
/// </summary>
public class FadeManager : Singleton<FadeManager>
{
	/// <summary> 時間を省いた時のフェード時間 </summary>
	const float DefaultTime = 0.5f;

	#region Fields

	[SerializeField] UIWidget fade = null;
	[SerializeField] UILabel nowloading = null;

	#endregion

	/// <summary> 読み込み中ラベル </summary>
	public UILabel NowLoadingLabel
	{
		get{ return nowloading; }
	}

	void Awake()
	{
		if( Instance != null && Instance != this )
		{
			Destroy( gameObject );
			return;
		}
		DontDestroyOnLoad( gameObject );

		// シーンから渡されていなければ自分で作る
		if( fade == null )
			fade = CreateChild( "Fade" ).AddComponent<UI2DSprite>();
		if( nowloading == null )
		{
			nowloading = CreateChild( "NowLoading" ).AddComponent<UILabel>();
			nowloading.text = "Now Loading...";
			nowloading.SetActive( false );
		}
	}

	GameObject CreateChild( string childname )
	{
		var obj = new GameObject( childname );
		obj.transform.parent = transform;
		return obj;
	}

	/// <summary> あれば使い、無ければ作る </summary>
	static FadeManager Manager
	{
		get{
			if( Instance != null )
				return Instance;
			return new GameObject( "FadeManager" ).AddComponent<FadeManager>();
		}
	}

	#region static

	/// <summary> フェードの表示・非表示とアルファ </summary>
	public static void SetActive( bool active, float alpha )
	{
		var manager = Manager;
		manager.fade.alpha = alpha;
		manager.fade.SetActive( active );
	}

	/// <summary> フェードの色（アルファはそのまま） </summary>
	public static void SetColor( Color color )
	{
		var manager = Manager;
		color.a = manager.fade.alpha;
		manager.fade.color = color;
	}

	/// <summary> 読み込み中の表示 </summary>
	public static void LoadingStart()
	{
		Manager.nowloading.SetActive( true );
	}

	/// <summary> 読み込み中の表示を消す </summary>
	public static void LoadingStop()
	{
		Manager.nowloading.SetActive( false );
	}

	#endregion

	#region フェード

	/// <summary> 明るくする（フェードを消す） </summary>
	public IEnumerator Brightly( float time = DefaultTime )
	{
		fade.SetActive( true );
		yield return StartCoroutine( IAlpha( 0.0f, time ) );
		fade.SetActive( false );
	}

	/// <summary> 暗くしてから action を呼び、シーンを読み込む </summary>
	public IEnumerator Darkly( string scene, float time = DefaultTime, Action action = null )
	{
		fade.SetActive( true );
		yield return StartCoroutine( IAlpha( 1.0f, time ) );

		if( action != null )
			action();

		Application.LoadLevel( scene );
	}

	/// <summary> 白く光らせて action を呼び、戻す（撮影のフラッシュ） </summary>
	public IEnumerator TransFade( float time, Action action )
	{
		return TransFade( time, action, Color.white, 0.0f );
	}

	/// <summary>
	/// color の画面にして action を呼び、in_wait 秒待ってから戻す
	/// 暗くなるのと戻るのにそれぞれ time 秒
	/// </summary>
	public IEnumerator TransFade( float time, Action action, Color color, float in_wait = 0.0f )
	{
		color.a = 0.0f;
		fade.color = color;
		fade.SetActive( true );
		yield return StartCoroutine( IAlpha( 1.0f, time ) );

		if( action != null )
			action();
		yield return new WaitForSeconds( in_wait );

		yield return StartCoroutine( IAlpha( 0.0f, time ) );
		fade.SetActive( false );
	}

	/// <summary> 今のアルファから to まで time 秒で変える </summary>
	IEnumerator IAlpha( float to, float time )
	{
		float from = fade.alpha;
		for( float t = 0.0f; t < time; t += Time.deltaTime )
		{
			fade.alpha = Mathf.Lerp( from, to, t / time );
			yield return null;
		}
		fade.alpha = to;
	}

	#endregion
}
