using UnityEngine;

/// <summary>
/// シーン内に一つだけ置くコンポーネントの基底
/// Instance は読み込まれているシーンの T（派生クラスも含む）を探して返す。
/// 見つけたものは破棄されるまで使い回し、無い時は null。
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get{
			// 破棄されたオブジェクトも null と等しくなるので、その時は探し直す
			if( instance == null )
				instance = FindObjectOfType<T>();
			return instance;
		}
	}
}
