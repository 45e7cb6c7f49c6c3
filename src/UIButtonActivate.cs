/*
 * On click, sets the target's active state to the state flag; does nothing when no target is set.
 */
using UnityEngine;

/// <summary>
/// Changes the target's active state on click.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
  public GameObject target;
  public bool state = true;

  void OnClick ()
  {
    if (target != null) NGUITools.SetActive(target, state);
  }
}
