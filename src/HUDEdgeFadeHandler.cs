/*
 * Shows a coloured edge overlay on the HUD whose alpha pulses while it is visible. ShowEdgeFade
 * sizes the sprite from the HUD camera's orthographic bounds, sets the colour and starts a looping
 * DOTween sequence. HideEdgeFade kills that sequence and deactivates the object. Update hides the
 * overlay on every frame in which the GameplayManager reports game over, the destruct sequence or
 * a pause, so the overlay cannot stay up in those states.
 */
using HSGlobals;
using UnityEngine;
using DG.Tweening;

public class HUDEdgeFadeHandler : MonoBehaviour
{
	private GameplayManager _gameplayManager;
   private SpriteRenderer _spriteRenderer;
	private Camera _HUDCamera;
	private Sequence _fadeSequence;
	private Color _colour;

	public void ShowEdgeFade(Color colour, EdgeAmount edgeAmount)
   {
 		if (_spriteRenderer == null) 
		{
			return;
		}   	
		
		transform.localPosition= new Vector3 (0f, 0f, 1f);   	
		
		//  Calculate the level of fade.
		Bounds ScreenBounds = _HUDCamera.OrthographicBounds();
		float ScreenScalingPercentage = 0;
		switch (edgeAmount)
		{
			case EdgeAmount.EdgeSmall:
				// The bounds are divided by this value, so a view 410 units wide gives a width of
				// 20 for EdgeSmall and about 17.8 for EdgeHigh.
				ScreenScalingPercentage = 20.5f;
				break;				
			case EdgeAmount.EdgeHigh:
				ScreenScalingPercentage = 23;
				break;				
		}
		transform.localScale = new Vector3(ScreenBounds.size.x / ScreenScalingPercentage, ScreenBounds.size.y / ScreenScalingPercentage, ScreenBounds.size.z / ScreenScalingPercentage);   	
   	
		// Fade the color in/out
		_colour = colour;
   	_spriteRenderer.color = _colour;
   	// Runs after the colour is set, because AnimateFade reads the current alpha as the value to
   	// return to.
   	AnimateFade(); 		
		gameObject.SetActive(true);   	
   }
   
   public void HideEdgeFade()
   {
   	if(_fadeSequence != null)
   	{
   		_fadeSequence.Kill();
   	}
   	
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

        // Get a reference to the Game controller.
        GameObject gamePlayControllerObject = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Game);
        if (gamePlayControllerObject != null)
        {
            _gameplayManager = gamePlayControllerObject.GetComponent <GameplayManager>();
        }        
	}

	void Start()
   {
   	// Starts hidden, and while the object is inactive Update does not run until ShowEdgeFade
   	// activates it again.
   	HideEdgeFade();
   }
   
	void Update()
   {
        GameplayManager.GameplayState currentState = _gameplayManager.CurrentState;
        if (currentState == GameplayManager.GameplayState.GameOver || currentState == GameplayManager.GameplayState.DestructSequence)
        {
            HideEdgeFade();
        }
        
        if (_gameplayManager.IsPaused)
        {
            HideEdgeFade();
        }
   }

   private void AnimateFade()
   {   	
   	// Kills any running loop, so repeated calls do not leave two sequences writing the same
   	// colour.
   	if(_fadeSequence != null)
   	{
   		_fadeSequence.Kill();
   	}

		float startAlpha = _spriteRenderer.color.a;
		float endAlpha = 0.75f;
      _fadeSequence = DOTween.Sequence();
      _fadeSequence.Append(
     					DOTween.To( ()=> _spriteRenderer.color, 
                            x=> _spriteRenderer.color = x
                            , new Color(_colour.r, _colour.g, _colour.b, endAlpha), .5f * 2f)
                     );
      			
      _fadeSequence.Append(
     					DOTween.To( ()=> _spriteRenderer.color, 
                            x=> _spriteRenderer.color = x
                            , new Color(_colour.r, _colour.g, _colour.b, startAlpha), .5f * 2f)
                     );
                     
      // Each step lasts 1 second (.5f * 2f), so one pulse up to 0.75 alpha and back takes 2
      // seconds, and -1 repeats it until the sequence is killed.
      _fadeSequence.SetLoops(-1);	          
	}

   public enum EdgeAmount
	{
		EdgeSmall = 1,
		EdgeHigh = 2,
	}
}
