using UnityEngine;

/// <summary>
/// ボタンやアイテム枠など、画面に置くオブジェクトの基底
/// Awake で Transform を取っておく。
/// </summary>
public class BaseObject : MonoBehaviour
{
	Transform cache_transform;

	protected virtual void Awake()
	{
		cache_transform = transform;
	}

	/// <summary> ローカルスケールを取得・設定 </summary>
	public Vector3 LocalScale
	{
		get{ return cache_transform.localScale; }
		set{ cache_transform.localScale = value; }
	}
}
