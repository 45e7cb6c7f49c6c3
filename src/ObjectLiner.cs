/*
 * Moves this object from its position at enable time to a target transform over a set duration,
 * either linearly or along a curve. At the end it fires the completion delegates and disables
 * itself. Each enable restarts the move from the current position.
 */
using UnityEngine;

[RequireComponent( typeof( AddEventDelegate ) )]
/// <summary>
/// 対象座標に線形移動する処理
/// </summary>
public class ObjectLiner : MonoBehaviour
{
	// アニメーションタイプ
	public enum AnimationTyoe
	{
		Constant,   // オブジェクトが指定の座標に一定値で移動
		Curve,      // オブジェクトの移動曲線を使用して叩き出す
	}
	public AnimationTyoe type;

	[SerializeField] Transform target_obj;                  // 移動先オブジェクト
	[SerializeField] float time;                            // 完了時間
	[SerializeField] AnimationCurve curve;                  // 補正曲線
	[SerializeField] AddEventDelegate completed_event;      // 完了時に呼ばれるデリゲート

	float starttime;                                        // 開始時刻
	Vector3 start;                                          // シフト元座標
	Transform this_obj;                                     // こっち

	void OnEnable ()
	{
		this_obj = transform;

		// A zero or negative duration snaps the object to the target at once and disables the
		// component without firing the completion event.
		if( time <= 0f )
		{
			this_obj.position = target_obj.position;
			enabled = false;
			return;
		}
		if( completed_event == null )
		{
			completed_event = GetComponent<AddEventDelegate>();
		}

		starttime = Time.timeSinceLevelLoad;
		start     = this_obj.position;
	}
	
	void Update ()
	{
		float deltatime = Time.timeSinceLevelLoad - starttime;
		// Progress is a fraction of the duration: time 2 with 0.5 seconds elapsed gives 0.25.
		float keytime   = deltatime/time;
		
		if( keytime >= 1.0f )
		{
			this_obj.position = target_obj.position;
			if( completed_event != null )
			{
				completed_event.StartEvent();
			}
			enabled = false;
		}

		if( type == AnimationTyoe.Constant )
		{
			// Vector3.Lerp clamps its fraction to 0 through 1, so in the finishing frame this
			// still leaves the object on the target.
			this_obj.position = Vector3.Lerp( start, target_obj.position, keytime );
		}
		else if( type == AnimationTyoe.Curve )
		{
			float rate = curve.Evaluate( keytime );
			this_obj.position = Vector3.Lerp( start, target_obj.position, rate );
		}
	}

	void OnDrawGizmosSelected()
	{
		if( this_obj == null )
		{
			return;
		}

		Gizmos.DrawSphere( target_obj.position, 0.1f );
		Gizmos.DrawSphere( start, 0.1f );
		Gizmos.DrawLine( start, target_obj.position );
	}
}
