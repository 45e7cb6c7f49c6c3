using UnityEngine;

/// <summary>
/// Holds no behaviour of its own.
/// </summary>
public class EscapeHintView : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        
	}
}
