/*
 * Shows a coloured glow that fades in through a TweenAlpha. Play picks one of two configured
 * colours by type, turns the tween and sprite on and plays forward. Stop hides the glow and
 * rewinds it, and IsActive always switches the tween and sprite together.
 */
using System.Collections.Generic;
using UnityEngine;

public class DollResonance : MonoBehaviour
{
	public enum ColorType {
		Bag,
		Pendant,
	}
	
	[SerializeField]
	private List<Color> resonance_color;
	
	[SerializeField]
	private TweenAlpha light;
	private UISprite light_sprite;
	
	public bool IsActive {
		get {
			if(light_sprite == null) {
				light_sprite = light.GetComponent<UISprite>();
			}
			return light_sprite.enabled;
		}
		set {
			if(light_sprite == null) {
				light_sprite = light.GetComponent<UISprite>();
			}
			light.enabled = value;
			light_sprite.enabled = value;
		}
	}
	
	// Use this for initialization
	void Start () {
		if(light.enabled) {
			light.enabled = false;
		}
		if(IsActive) {
			IsActive = false;
		}
	}
	
	public void Play(ColorType colortype, float duration = 0.5f)
	{
		// Bag takes entry 0 and every other type takes entry 1, so the list needs at least two
		// colours.
		Color resocolor = colortype == ColorType.Bag ? resonance_color[0] :
			resonance_color[1];
		// Relies on light_sprite having been fetched, which the IsActive check in Start does.
		light_sprite.color = resocolor;
		
		IsActive = true;
		
		light.duration = duration;
		
		light.PlayForward();
	}
	
	public void Stop()
	{
		IsActive = false;
		
		light.ResetToBeginning();
	}
}
