/*
 * Fills the attached popup list with the known languages and selects the current one, then, from
 * Start on, sets the game language whenever the selection changes.
 */
using UnityEngine;

/// <summary>
/// Localization enumerator script.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
  UIPopupList mList;

  void Awake () { mList = GetComponent<UIPopupList>(); Refresh(); }
  void Start () { EventDelegate.Add(mList.onChange, delegate() { Localization.language = UIPopupList.current.value; }); }

  /// <summary>
  /// Convenience function that refreshes the list of elements.
  /// </summary>

  public void Refresh ()
  {
    // The list is cleared before refilling so repeated calls don't duplicate entries; nothing
    // happens if the popup or the language list is missing.
    if (mList != null && Localization.knownLanguages != null)
    {
      mList.items.Clear();
      for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
        mList.items.Add(Localization.knownLanguages[i]);
      mList.value = Localization.language;
    }
  }
}
