/*
 * Moves this object vertically to line up with a banner edge at the top or bottom of the screen.
 * Only the y coordinate changes, and Start places the object once.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BannerAnchor : MonoBehaviour
{
	public enum Type	{ Sprite2D, NGUI }
	public enum Point	{ TopCenter, BottomCenter }
	public Type		type;
	public Point	point;
	public bool		timing = false;		// 画面の更新を常時行うかどうか
	
	public Camera	main_camera;
	public Camera	ui_camera;
	
	private Vector3	banner_point;
	
	void Start ()
	{
		Init();
		UpdatePosition();
	}
	
	void Init()
	{
		float dpi_ratio = DeviceInfo.WebDpiRatio;
		// At a ratio of 0.5 or below the height is fixed at 100 pixels; above that it is 50 times
		// the ratio, so 2 gives 100 and 0.6 gives 30. The saved ToolPos offset is added on top.
		float banner_height = ( dpi_ratio <= 0.5f ) ? 100 : 50 * dpi_ratio;
		banner_point.y = banner_height + PlayerPrefs.GetInt( "ToolPos", 0 );
	}
	
	void UpdatePosition()
	{
		if( point == Point.TopCenter )
		{
			// カメラが見つからなければ処理終了
			if( main_camera == null )
			{
				return;
			}
		}
		else if( type == Type.NGUI)
		{
			// カメラが見つからなければ処理終了
			if( main_camera == null )
			{
				return;
			}
			if( ui_camera == null )
			{
				return;
			}
		}
		
		Vector3 pos = Vector3.zero;
		if( point == Point.TopCenter )
		{
			Vector3 t_point = banner_point;
			t_point.y = Screen.height - t_point.y;
			pos = main_camera.ScreenToWorldPoint( t_point );
		}
		else
		{
			pos = main_camera.ScreenToWorldPoint( banner_point );
		}
		
		Vector3 new_pos = transform.position;
		if( type == Type.NGUI )
		{
			// NGUI
			Vector3 s_pos = main_camera.WorldToScreenPoint( pos );
			// For NGUI the point goes from world to screen through the main camera, then back into
			// world space through the UI camera.
			new_pos.y = ui_camera.ScreenToWorldPoint( s_pos ).y;
		}
		else
		{
			// Sprite2D
			new_pos.y = pos.y;
		}
		transform.position = new_pos;
	}
	
	void LateUpdate()
	{
		// When timing is off, LateUpdate does nothing and the position is set only at Start.
		if( !timing )
		{
			return;
		}
		
		UpdatePosition();
	}
}
