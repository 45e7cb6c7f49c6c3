/*
 * Swaps the sprite on the required UI2DSprite, fetching the component the first time it is needed.
 */
using UnityEngine;

[RequireComponent(typeof(UI2DSprite))]
public class UI2dAnimation : MonoBehaviour {
	
	private UI2DSprite _sprite = null;
	public UI2DSprite Sprite
	{
		get {
			if(_sprite == null) {
				_sprite = GetComponent<UI2DSprite>();
			}
			return _sprite;
		}
	}
	
	public void SetSprite(Sprite sprite)
	{
		Sprite.sprite2D = sprite;
	}
}
