/*
 * A menu option handler whose left, right and run handlers do nothing, plus a helper that shows
 * one caption sprite under a given menu. DisplayCaption replaces any caption it showed before,
 * then scales, positions and colours the new one from the inspector values.
 */
using UnityEngine;
using System;
using HyperSentinel.Localization;
using HSGlobals; 

public class MenuControlsOptionRun : MonoBehaviour {
	//---------------------------------------------------------------------
	//	Serializable Editor Properties
	//---------------------------------------------------------------------
	public float		MenuCaptionScale = 2.5f;
	public Color		MenuCaptionColour = ColourHelper.WhiteColour;
	//---------------------------------------------------------------------
	//	Serializable Editor Properties
	//---------------------------------------------------------------------
	
	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------
	private GameObject		_currentCaption;
	//---------------------------------------------------------------------
	//	Private Fields
	//---------------------------------------------------------------------
	
	//---------------------------------------------------------------------
	//	Menu Item Runs
	//---------------------------------------------------------------------
	
	public void OptionLeft( GameGlobals.MenuOptionType optionType ) {
	}

	/// <summary>
	/// These handlers have empty bodies, so the options accept input without any effect.
	/// </summary>
	public void OptionRight( GameGlobals.MenuOptionType optionType ) {
	}

	public void OptionRun( GameGlobals.MenuOptionType optionType ) {
	}

	//---------------------------------------------------------------------
	//	Menu Item Runs
	//---------------------------------------------------------------------

	public void DisplayCaption( string caption, Transform parentMenu, float xPos, float yPos ) {
		Rect captionTextArea;
		
		if( _currentCaption != null ) {									//	Remove existing caption, if any.
			Destroy( _currentCaption );
		}
		// The caption is built on the HUDElement sorting layer and the HUD game layer.
		_currentCaption = Charset.Instance.GetStringAsSprite( caption, out captionTextArea, GameGlobals.SortingLayers.HUDElement, GameGlobals.GameLayers.HUD );
		_currentCaption.transform.parent = parentMenu;
		// Applies a uniform scale of MenuCaptionScale, which is 2.5 by default.
		_currentCaption.transform.localScale = new Vector3( MenuCaptionScale, MenuCaptionScale, MenuCaptionScale );
		// xPos and yPos are local to parentMenu, and z is fixed at 1.
		_currentCaption.transform.localPosition = new Vector3( xPos, yPos, 1f );
		// Tints the caption's characters after it has been scaled and placed.
		Charset.ColourCharSetSprite( _currentCaption, MenuCaptionColour );
	}
}
