using System;
using System.Reflection;
using UnityEngine;

public class ClipBoardHelper
{
	public static string ClipBoard
	{
		get{ return clipboard; }
		set{ 
			clipboard = value;
			#if UNITY_EDITOR
			PropertyInfo prop = GetSystemCopyBufferProperty();
			MethodInfo setter = prop.GetSetMethod();
			setter.Invoke( null, new[]{ (object) clipboard } );
			#elif UNITY_ANDROID
				ExportString( clipboard );
			#endif
		}
	}
	static string clipboard;	// webview用クリップボード文字列
	static PropertyInfo m_systemCopyBufferProperty;
	
	static PropertyInfo GetSystemCopyBufferProperty()
	{
		if( m_systemCopyBufferProperty == null )
		{
			Type GUIUtilityType = typeof( GUIUtility );
			m_systemCopyBufferProperty = GUIUtilityType.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic );
			if( m_systemCopyBufferProperty == null )
			{
				throw new Exception( "Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed" );
			}
		}
		
		return m_systemCopyBufferProperty;
	}
	
	/// <summary>
	/// 端末固有のAPIレベルを取得する処理
	/// </summary>
	/// <returns>端末固有のAPIレベル</returns>
	private static int GetAndroidAPILevel()
	{
		int apilevel = 0;
		
		using( AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
		{
			try
			{
				apilevel = version.GetStatic<int>("SDK_INT");
			}
			catch( AndroidJavaException e )
			{
				Debug.Log( e.Message );
			}
		}
		
		return apilevel;
	}
	
	/// <summary>
	/// クリップボードに文字列を設定する処理
	/// </summary>
	/// <param name="exportData">クリップボードに設定する文字列</param>
	private static void ExportString( string exportData )
	{
		int apilevel = GetAndroidAPILevel();
		
		Debug.Log( "apilevel->" + apilevel );
		using( AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			{
				try
				{
					activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
					{
							// activityはUIスレッドでの実行後に解放する
							using( activity )
							using( AndroidJavaObject clipboard = activity.Call<AndroidJavaObject>("getSystemService","clipboard") )
							{
								try
								{
									using( AndroidJavaClass ClipData = new AndroidJavaClass("android.content.ClipData") )
									{
										using( AndroidJavaObject clip = ClipData.CallStatic<AndroidJavaObject>("newPlainText","LABEL",exportData) )
										{
											try
											{
												if( apilevel >= 11 )
												{
													clipboard.Call("setPrimaryClip", clip);
												}
												else
												{
													clipboard.Call("setText", exportData);
												}
											}
											catch( AndroidJavaException e )
											{
												Debug.LogError( e.Message );
											}
										}
									}
								}
								catch( AndroidJavaException e )
								{
									Debug.LogError( e.Message );
								}
							}
						}));
				}
				catch( AndroidJavaException e )
				{
					Debug.LogError( e.Message );
				}
			}
		}
	}
}
