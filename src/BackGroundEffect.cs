/*
 * While the flag is on, moves this object every frame to a random height between the two stored
 * limits, and the flag also turns on or off every renderer in it.
 */
using UnityEngine;

/// <summary>
/// 背景にかけるノイズ演出
/// このオブジェクト（と子）のレンダラーがノイズ。IsNoise の間、背景の上下の範囲で走らせる。
/// </summary>
public class BackGroundEffect : MonoBehaviour
{
	float min_y;
	float max_y;
	bool isnoise;

	/// <summary> ノイズを出すか </summary>
	public bool IsNoise
	{
		get{ return isnoise; }
		set{
			isnoise = value;
			foreach( var render in GetComponentsInChildren<Renderer>() )
				render.enabled = isnoise;
		}
	}

	/// <summary> ノイズが走る範囲（背景の下端と上端） </summary>
	public void SetPoint( float min, float max )
	{
		min_y = min;
		max_y = max;
	}

	void Update()
	{
		if( ! isnoise )
			return;

		Vector3 pos = transform.position;
		// If SetPoint was never called, both limits are 0 and the object stays at y 0.
		pos.y = Random.Range( min_y, max_y );
		transform.position = pos;
	}
}
