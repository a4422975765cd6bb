using HSGlobals;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Full-screen dimming sprite drawn in front of the HUD camera.
/// </summary>
public class HUDCurtainHandler : MonoBehaviour
{
	private SpriteRenderer _spriteRenderer;
	private Camera _HUDCamera;

	/// <summary>
	/// Alpha is on a 0-255 scale; a fade duration of 0 sets it at once instead of tweening.
	/// </summary>
	public void ShowCurtain( int alpha, float fadeDuration = 0.3f)
   {
 		if (_spriteRenderer == null) 
		{
			return;
		}   	
		
		// Distance based on bounds size.
		Bounds ScreenBounds = _HUDCamera.OrthographicBounds();
		transform.localPosition= new Vector3 (0f, 0f, 1f);   	
   	
		// Scale to screen dimensions.  Makes it slightl bigger than screen
		transform.localScale = new Vector3(ScreenBounds.size.x * 1.5f, ScreenBounds.size.y * 1.5f, ScreenBounds.size.z * 1.5f);   	
   	
		// Fade the color.
		// Get the alpha value from the current
   	Color existingColour = _spriteRenderer.color;
   	// Alpha is reset to zero first so every fade starts from transparent.
   	_spriteRenderer.color = ColourHelper.RGBToUnity(existingColour, 0);
   	
   	if (fadeDuration == 0)
   	{
			SpriteHelper.SetAlpha(_spriteRenderer, alpha / 255f);    			
   	}
   	else
   	{
			_spriteRenderer.DOFade(alpha / 255f, fadeDuration);    			
   	}
   	
		gameObject.SetActive(true);   	
   }
   
   public void HideCurtain()
   {
		gameObject.SetActive(false);
   }

	private void Awake()
	{
		// Get a reference to the HUD Camera 
		GameObject HUD = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.HUD);
		if (HUD != null) 
		{
			_HUDCamera = HUD.GetComponent<Camera>();
		}
		 
		_spriteRenderer = GetComponent<SpriteRenderer>();		
	}

	void Start()
   {
   	HideCurtain();
   }
}
