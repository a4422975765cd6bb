/*
 * Localizes the three column headings, found as children Pos, Score and Name, with the middle
 * column reading Score or Time.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GlobalExtensions;
using HyperSentinel.Localization;

public class ScoreboardHeading : MonoBehaviour
{
	Text posHeading;
	Text scoreTimeHeading;
	Text nameHeading;
	
	// Use this for initialization
	void Start ()
	{
		posHeading = this.transform.Find("Pos").GetComponent<Text>();
		scoreTimeHeading = this.transform.Find("Score").GetComponent<Text>();
		nameHeading = this.transform.Find("Name").GetComponent<Text>();
		
		LocalizeHeadings(true);
	}
	
	void LocalizeHeadings(bool bScore)
	{
		posHeading.text = LocalizationManager.Instance.Value("Rank").FirstCharToUpper();
		// The Text fields are assigned only in Start, so calling SetScoreOrTime before Start finds
		// them null.
		scoreTimeHeading.text = LocalizationManager.Instance.Value(bScore ? "Score" : "Time").FirstCharToUpper();
		nameHeading.text = LocalizationManager.Instance.Value("Name").FirstCharToUpper();
	}
	
	public void SetScoreOrTime(bool bScore)
	{
		LocalizeHeadings(bScore);
	}
}
