/*
 * After the frame has finished rendering, reads the whole screen into a PNG at one fixed file
 * under persistentDataPath, replacing any earlier capture. LoadScreenShot reads that same file
 * back into a texture.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// スクリーンショット
/// 画面を PNG にして persistentDataPath に保存し、LoadScreenShot で読み戻す。
/// </summary>
public static class ScreenShot
{
	const string FileName = "screenshot.png";

	static string FilePath
	{
		get{ return Path.Combine( Application.persistentDataPath, FileName ); }
	}

	/// <summary> 画面を撮って保存し、終わったら done を呼ぶ </summary>
	public static IEnumerator ITakeScreenShot( Action done, int size )
	{
		// 描画が終わってから読む
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D( Screen.width, Screen.height );
		tex.ReadPixels( new Rect( 0, 0, Screen.width, Screen.height ), 0, 0 );
		tex.Apply();
		File.WriteAllBytes( FilePath, tex.EncodeToPNG() );

		if( done != null )
			done();
	}

	/// <summary> 保存したスクリーンショットを読み込む（大きさは画像のまま） </summary>
	public static Texture LoadScreenShot( int size )
	{
		Texture2D tex = new Texture2D( size, size );
		// LoadImage resizes the texture to the PNG's own size, so size only sets the starting
		// texture. ReadAllBytes throws if no capture has been saved yet.
		tex.LoadImage( File.ReadAllBytes( FilePath ) );
		return tex;
	}
}
