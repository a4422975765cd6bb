using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HSGlobals;

/// <summary>
/// Slides and scales the title logos into place and swaps the heading between the logos and a text
/// caption.
/// </summary>
public class TitleLoader : MonoBehaviour {
	//---------------------------------------------------------------------
	//	Serializable Properties
	//---------------------------------------------------------------------
	public float		MenuCaptionYOffset;
	public float		MenuCaptionScale = 2.5f;
	public Color		MenuCaptionColour = ColourHelper.WhiteColour;
	//---------------------------------------------------------------------
	//	Serializable Properties
	//---------------------------------------------------------------------

	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------
	private SpriteRenderer	_hyperLogo;
	private SpriteRenderer	_sentinelLogo;
	private SpriteRenderer	_demoLogo;

	private GameObject		_currentCaption;
	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------

	//---------------------------------------------------------------------
	//	Methods
	//---------------------------------------------------------------------
	public void FadeToCaption( string caption ) {
		// Both fades last 0.5 s and the new heading is shown after a 0.5 s delay, so the old one
		// is gone before the new one appears.
		FadeOutHeadings();

		//	Note: Animator doesn't seem to enjoy being deactivated so don't try it!
		DOVirtual.DelayedCall( 0.5f, delegate() {
			DisplayCaption( caption, MenuCaptionColour, MenuCaptionScale );
		}, ignoreTimeScale : true );

	}

	public void FadeToLogo() {
		FadeOutHeadings();

		//	Note: Animator doesn't seem to enjoy being deactivated so don't try it!
		DOVirtual.DelayedCall( 0.5f, delegate() {
			_hyperLogo.DOFade( 1f, 0.5f );
			_sentinelLogo.DOFade( 1f, 0.5f );
			_demoLogo.DOFade( 1f, 0.5f );
		}, ignoreTimeScale : true );

	}

	void FadeOutHeadings() {
		_hyperLogo.DOFade( 0f, 0.5f );
		_sentinelLogo.DOFade( 0f, 0.5f );
		_demoLogo.DOFade( 0f, 0.5f );

		if( _currentCaption != null ) {
			// Only the most recent caption is tracked; an earlier one is faded but never destroyed
			// here.
			Charset.AnimateAlpha( _currentCaption, 0f, 0.5f );
		}
	}

	void DisplayCaption( string caption, Color colour, float scale = 1f ) {
		Rect captionTextArea;
		float centerX = 0;
		float captionY = 0;

		// The caption is created at alpha 0 and then faded in, so it appears in step with the logo
		// fade-out.
		_currentCaption = Charset.Instance.GetStringAsSprite( caption, out captionTextArea, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default );
		_currentCaption.transform.localScale = new Vector3( scale, scale, scale );
		Charset.ColourCharSetSprite( _currentCaption, colour );
		Charset.AlphaCharSetSprite( _currentCaption, 0f );

		centerX = 0f;
		// The caption is centred horizontally and placed relative to the Sentinel logo's height by
		// MenuCaptionYOffset.
		captionY = _sentinelLogo.transform.position.y + MenuCaptionYOffset;

		_currentCaption.transform.position = new Vector3( centerX, captionY, 1f );
		Charset.AnimateAlpha( _currentCaption, 1f, 0.5f );
	}

	void Start () {
		try {
			_hyperLogo = transform.Find( "HyperLogo" ).GetComponent<SpriteRenderer>();
			_sentinelLogo = transform.Find( "SentinelLogo" ).GetComponent<SpriteRenderer>();
			_demoLogo = transform.Find( "DemoLogo" ).GetComponent<SpriteRenderer>();
		}
		catch( Exception ) {
			Debug.Log( "TitleLoader.Start() - Unable to find GameObject or Component" );
		}

		_demoLogo.gameObject.SetActive( GameGlobals.Demo_Game );

		if( _hyperLogo != null && _sentinelLogo != null && _demoLogo != null ) {

			SetLoadPositions();
			Animate();
		}
	}

	void SetLoadPositions() {
		// Half the camera width plus half the logo width puts the logo's left edge just past the
		// right side of the screen.
		var logoXOffScreen = CameraHelper.SceneCameraBounds.size.x * 0.5f + _hyperLogo.bounds.size.x * 0.5f;				//	Off to the right.
		var logoY = _hyperLogo.transform.localPosition.y;

		//	We want the logo to initially be off screen.
		_hyperLogo.transform.localPosition = new Vector3( logoXOffScreen, logoY );

		//	Set the Sentinel logo to be initially small and centered.  (It starts below center, so large gap between is to come from top.)
		_sentinelLogo.transform.localScale = new Vector3( 0f, 1f );
		_sentinelLogo.transform.localPosition = new Vector3( 0, -20f );

		//	Fade Demo
		_demoLogo.color = ColourHelper.RGBToUnity( 255, 255, 255, 0 );
	}

	void Animate() {
		var moveSequenceTime = 0.0f;
		var sequence = DOTween.Sequence();
       
		//	Wait for the brief moment in the loading scene for the plan to be observed by the player
		sequence.AppendInterval( 0.25f );    //  0.5f moved to Loader

		// The logo slides in after a 0.25 s pause.
		sequence.Append( _hyperLogo.transform.DOLocalMoveX( 0, 0.3f ).SetEase( Ease.OutCubic ) );
		sequence.Play();

		//	Put into a new sequence that runs in parellel.
		sequence = DOTween.Sequence();
		moveSequenceTime = 0;
		sequence.Insert( moveSequenceTime, _sentinelLogo.transform.DOLocalMoveY( 0, 0.5f ).SetEase( Ease.OutCubic ) );
		// The scale tween runs 0.05 s longer than the move, so the logo finishes growing slightly
		// after it settles.
		sequence.Insert( moveSequenceTime, _sentinelLogo.transform.DOScale( 2.75f, 0.55f ).SetEase( Ease.OutCubic ) );
		sequence.Play();

		sequence = DOTween.Sequence();
		// The demo logo fades in 1 s after start and finishes at 1.5 s.
		sequence.AppendInterval( 1f );   //    0.5f moved to Loader
		sequence.Append( _demoLogo.DOFade( 1f, 0.5f ) );
		sequence.Play();
	}
}
