/*
 * Switches a fridge between closed and open objects, resetting it to closed whenever the component
 * is enabled or disabled. Only opening notifies the game manager.
 */
using UnityEngine;

public class Refrigerator : MonoBehaviour
{
	[SerializeField]
	private GameObject open;
	
	[SerializeField]
	private GameObject close;
	
	private void OnEnable()
	{
		Init();
	}
	
	private void OnDisable()
	{
		Init();
	}
	
	private void Init()
	{
		open.SetActive(false);
		close.SetActive(true);
	}
	
	public void ActiveChange()
	{
		if(close.activeSelf)
		{
			close.SetActive(false);
			open.SetActive(true);
			
			if(Singleton<BaseGameManager>.Instance != null) {
				Singleton<BaseGameManager>.Instance.UpRefrigeratorOpen();
			}
		} else if (open.activeSelf)
		{
			// Reached only when the open object is active; if neither object is active the call
			// does nothing.
			close.SetActive(true);
			open.SetActive(false);
		}
	}
}
