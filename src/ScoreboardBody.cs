/*
 * Shows one page of leaderboard rows. Clearing destroys the tracked bars and shows the Loading
 * child, while displaying hides it and builds one ScoreBar per item, stacked downward with
 * staggered grow-in delays. Created bars are kept in _scoreBars so the next clear can destroy
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using GlobalExtensions;
using HyperSentinel.Leaderboard;
using HyperSentinel.Localization;

public class ScoreboardBody : MonoBehaviour
{
	public int ScoreBarsPerPage = 10;
 	public float LoadingMessageDelay = 0.5f;
	public ScoreBar ScoreBarPrefab;
	public float ScoreBarRotatorDelayTime;
	
	RectTransform _transform;
	List<ScoreBar> _scoreBars = new List<ScoreBar>();
	GameObject _loading;
	Tween _loadingTween;
 
	void Awake()
	{
		_transform = GetComponent<RectTransform>();

		var loading = _transform.Find("Loading");
		if (loading != null)
		{
			_loading = loading.gameObject;
		}
	}

	void Start()
	{
		if (_loading != null)
		{
			var loadingText = _loading.GetComponent<Text>();
			// The Loading label's prefab text serves as the localization key and is replaced by
			// its capitalized translation.
			loadingText.text = LocalizationManager.Instance.Value(loadingText.text).FirstCharToUpper();
		}
	}
 
	public void ClearScoreboard()
	{
		this.ClearScoreBars();
	}

	public void DisplayScoreboard(List<ScoreItem> scoreItems, ScoreBar.ScoreFormat scoreFormat)
	{
		// A null list leaves the board and the loading message as they were.
		if (scoreItems != null)
		{
			CreateScoreBars(scoreItems, scoreFormat);
		}
	}

	private void ClearScoreBars()
	{
		//destroy scorebars
		_scoreBars.ForEach(bar => { Destroy(bar.gameObject); });
		_scoreBars.Clear();
		
		ShowLoading();
	}

	private void CreateScoreBars(List<ScoreItem> scoreItems, ScoreBar.ScoreFormat scoreFormat)
	{
		// The y offset steps by each score bar's rect height for each row.
		float xPos = 10;
		float yPos = 0;
		float delay = 0;
		
		HideLoading();

		scoreItems.ForEach(s =>
		{
			var scoreBar = Instantiate(ScoreBarPrefab);
			var scoreBarTransform = scoreBar.GetComponent<RectTransform>();
			scoreBarTransform.SetParent(_transform);
			// Each bar starts flattened to zero height, and its ScoreBarRotator grows it back.
			scoreBarTransform.localScale = new Vector3(1f, 0f, 0f);
			scoreBarTransform.localPosition = new Vector2(xPos, 
			                                              yPos);
            // Zeros are always allowed here, so each item shows its rank, score and name.
            scoreBar.SetScoreData(s.Position, s.Score, s.PlayerName, scoreFormat, ScoreBar.ZeroScorePolicy.Allowed);
			// The first bar gets delay 0 and grows at once; with a step of 0.1 and 40-unit rows,
			// the third sits at y -80 and grows after 0.2 s.
			SetScoreBarRotator(scoreBar, delay);
			_scoreBars.Add(scoreBar);
			
			// Increment y.
			yPos -= scoreBarTransform.rect.height;
			
			// Increment the delay
			delay += ScoreBarRotatorDelayTime;
		});
	}

	void ShowLoading()
	{
		// Does nothing if the prefab has no Loading child, because _loading stays null.
		if (_loading != null)
			_loading.SetActive(true);
	}

	void HideLoading()
	{
		if (_loading != null)
			_loading.SetActive(false);
	}

	void SetScoreBarRotator(ScoreBar scorebar, float delay)
	{
		var scoreBarRotator = scorebar.GetComponent<ScoreBarRotator>();
		scoreBarRotator.StartDelay = delay;
		scoreBarRotator.Run();
	}
}
