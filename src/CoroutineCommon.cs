/*
 * Runs delayed callbacks as coroutines on one shared component. If the scene has no such
 * component, a persistent one is created on first use.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 待ってから処理を呼ぶ共通コルーチン
/// シーンを切り替えても止まらないよう、消えないオブジェクトの上で回す。
/// </summary>
public class CoroutineCommon : Singleton<CoroutineCommon>
{
	/// <summary> seconds 秒待ってから action を呼ぶ </summary>
	public static void CallWaitForSeconds( float seconds, Action action )
	{
		Runner.StartCoroutine( IWaitForSeconds( seconds, action ) );
	}

	/// <summary> 1フレーム待ってから action を呼ぶ </summary>
	public static void CallWaitForOneFrame( Action action )
	{
		Runner.StartCoroutine( IWaitForOneFrame( action ) );
	}

	static CoroutineCommon Runner
	{
		get{
			if( Instance != null )
				return Instance;

			// The new object is marked to survive scene loads. Later calls find it through
			// Instance, so the same host is reused.
			var obj = new GameObject( "CoroutineCommon" );
			DontDestroyOnLoad( obj );
			return obj.AddComponent<CoroutineCommon>();
		}
	}

	static IEnumerator IWaitForSeconds( float seconds, Action action )
	{
		yield return new WaitForSeconds( seconds );
		action();
	}

	static IEnumerator IWaitForOneFrame( Action action )
	{
		// Yielding null resumes on the next frame.
		yield return null;
		action();
	}
}
