/*
 * Writes one leaderboard row into its child Text objects named Pos, Score and Name, looking each
 * up on every write. SetScoreData decides whether the row is shown or blanked, and SetScore picks
 * a plain number or a clock-style time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scorebar representing a player and their score (or time!)
/// </summary>
[RequireComponent(typeof(ScoreBarRotator))]
public class ScoreBar : MonoBehaviour
{
	public enum ScoreFormat
	{
		Score
		,Time
	}

	public enum ZeroScorePolicy
	{
		Allowed
		,NotAllowed
	}

	private void Awake()
	{
		this.SetPosition(0);
		this.SetScore(0, ScoreFormat.Score);
		this.SetName(string.Empty);
	}

	public void SetScoreData(long position, int score, string name, ScoreFormat scoreFormat, ZeroScorePolicy zeroScorePolicy)
	{
		// A row is filled when zeros are allowed or the score is positive, so a NotAllowed row
		// with score 0 blanks all three labels, even its rank.
		if (ZeroScorePolicy.Allowed == zeroScorePolicy || 0 < score)
		{
			this.SetPosition(position);
			this.SetScore(score, scoreFormat);
			this.SetName(name);
		}
		else
		{
			this.SetUIText("Pos", string.Empty);
			this.SetUIText("Score", string.Empty);
			this.SetUIText("Name", string.Empty);
		}		
	}

	private void SetPosition(long position)
	{
		this.SetUIText("Pos", position.ToString());
	}

	private void SetScore(int score, ScoreFormat scoreFormat)
	{
		if (scoreFormat == ScoreFormat.Time)
		{
			// The score is read as whole seconds: 3725 gives 1:02:05, while 125 has zero hours and
			// gives 02:05, since that format skips argument 0.
			TimeSpan t = TimeSpan.FromSeconds( score );
			string time = string.Empty;
			
			if (t.Hours > 0)
			{
				time = string.Format("{0}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds ); 
			}
			else
			{
				time = string.Format("{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds ); 
			}
			
			this.SetUIText("Score", time);
		}
		else if (0 >= score)
		{
			this.SetUIText("Score", string.Empty);
		}
		else
		{
			this.SetUIText("Score", score.ToString());
		}
	}

	private void SetName(string name)
	{
		this.SetUIText("Name", name);
	}

	private void SetUIText(string gameObjectName, string value)
	{
		// Find searches only direct children, and a missing child leaves the row unchanged.
		var go = this.transform.Find(gameObjectName);
		if (go != null)
		{
			Text uiText = go.GetComponent<Text>();
			uiText.text = value;
		}
	}
}
