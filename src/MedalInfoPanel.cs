/*
 * Groups the parts of one medal display: a background sprite, a medal icon, an optional title and
 * a description, each found as a named child in Awake. UpdatePanel passes LevelNumber and
 * MedalIndex down to the icon, description and, when ShowTitle is set, the title, and then tells
 * each of them to redraw. FadeTo fades all four parts together over the same duration.
 */
using UnityEngine;
using DG.Tweening;

public class MedalInfoPanel : MonoBehaviour {

	GameObject _background;
	GameObject _medalIcon;
	GameObject _medalTitle;
	GameObject _medalDescription;

	public bool ShowTitle;
	public int MedalIndex = 1;
	public int LevelNumber = 1;

	public Color TitleColour = ColourHelper.WhiteColour;


	void Awake()
	{

		Transform backgroundPanel = this.transform.Find("Background");
		if (backgroundPanel != null)
		{
			_background = backgroundPanel.gameObject;
		}

		Transform medalIcon = this.transform.Find("MissionElementMedal");
		if (medalIcon != null)
		{
			_medalIcon = medalIcon.gameObject;
		}

		Transform medalTitle = this.transform.Find("MedalTitle");
		if (medalTitle != null)
		{
			_medalTitle = medalTitle.gameObject;
		}

		Transform medalDescription = this.transform.Find("MedalDescription");
		if (medalDescription != null)
		{
			_medalDescription = medalDescription.gameObject;
		}
	}



	/// <summary>
	/// Width and Height come from the background's SpriteRenderer size, so they need the Background
	/// child to exist.
	/// </summary>
	public float Width
	{
		get {return _background.GetComponent<SpriteRenderer>().size.x;} 
	}

	public float Height
	{
		get {return _background.GetComponent<SpriteRenderer>().size.y;} 
	}



	public void AnimateForMedalAward()
	{
		MissionElementMedal me = _medalIcon.GetComponent<MissionElementMedal>();
		me.AnimateForMedalAward();
	}

	/// <summary>
	/// When showIncompleteMedal is true the icon is shown as not yet earned, whatever the stored
	/// state is. Otherwise the icon reads the stored state.
	/// </summary>
	public void UpdatePanel(bool showIncompleteMedal)
	{


		if (ShowTitle == true)
		{
			MedalTitle mt = _medalTitle.GetComponent<MedalTitle>();
			mt.LevelNumber = LevelNumber;
			mt.MedalIndex = MedalIndex;
			mt.Colour = TitleColour;
			mt.RenderTitle();
		}

		MissionElementMedal me = _medalIcon.GetComponent<MissionElementMedal>();
		me.LevelNumber = LevelNumber;
		me.MedalIndex = MedalIndex;
		if (showIncompleteMedal == true)
		{
			me.SetMedalStateIncomplete();
		}
		else
		{
			me.SetMedalState();
		}

		MedalDescription md = _medalDescription.GetComponent<MedalDescription>();
		md.LevelNumber = LevelNumber;
		md.MedalIndex = MedalIndex;
		md.RenderDescription();
	}

	public void FadeTo(float fadeTo, float duration)
	{
		// The title is faded even when ShowTitle is off. MedalTitle.FadeTo does nothing if no
		// title was rendered.
		MedalTitle mt = _medalTitle.GetComponent<MedalTitle>();
		mt.FadeTo(fadeTo, duration);

		SpriteRenderer s1 = _background.GetComponent<SpriteRenderer>();
		if (s1 != null)
		{
			s1.DOFade(fadeTo, duration);
		}	
		
		SpriteRenderer s2 = _medalIcon.GetComponent<SpriteRenderer>();
		if (s2 != null)
		{
			s2.DOFade(fadeTo, duration);
		}	

		MedalDescription md = _medalDescription.GetComponent<MedalDescription>();
		md.FadeTo(fadeTo, duration);
	}
}
