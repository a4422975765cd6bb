using HyperSentinel;
using HSGlobals;
using System;
using UnityEngine;

/// <summary>
/// Global ranking handler.
/// 
/// http://dreamlo.com/csharp
/// http://dreamlo.com/leaderboards
/// https://www.youtube.com/watch?v=US3BzglWGzg 
/// http://answers.unity3d.com/questions/463357/function-to-get-list-of-all-scripts-with-a-specifi.html
/// </summary>
public class GlobalRankingHandler : MonoBehaviour
{
    private enum DownloadState { NotStarted, Downloading, Downloaded }
    private const float RefreshRate = 5f; // every X seconds

    private dreamloLeaderBoard _rankings;
    private DownloadState _downloadState;
    private float _nextRefreshTime;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
	{
    }
	
    /// <summary>
    /// Update this instance.
    /// </summary>
	private void Update()
    {
        // Polls only between DownloadRankings and a successful rank lookup.
        if (_downloadState != DownloadState.Downloading)
        {
            return;
        }
        if (HasNextRefreshTimeElapsed == false)
        {
            return;
        }

        var currentRanking = GetCurrentRanking();
        // A rank of 0 means the player was not found yet or the lookup failed, so it retries every
        // 5 s.
        if (currentRanking > 0)
        {
            PlayerSettingManager.Instance
                .Player(GameGlobals.PlayerNumber).GlobalRanking = currentRanking;
            _downloadState = DownloadState.Downloaded;
            // Notifies other components on this object. SendMessage requires a receiver on this
            // object, otherwise it logs an error.
            SendMessage("GlobalRankingsLoaded");
        }
        _nextRefreshTime = Time.time + RefreshRate;
    }

    /// <summary>
    /// Gets a value indicating whether this instance has next refresh time elapsed.
    /// 
    /// /Notes:
    /// * Primarily used to space out queries to dreamlo
    /// </summary>
    /// <value><c>true</c> if this instance has next refresh time elapsed; otherwise, <c>false</c>.</value>
    private bool HasNextRefreshTimeElapsed
    {
        get
        {
            if (Time.time > _nextRefreshTime)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has rankings available.
    /// </summary>
    /// <value><c>true</c> if this instance has rankings available; otherwise, <c>false</c>.</value>
    public bool IsRankingsAvailable
    {
        get
        {
            // Nothing shown assigns _rankings, so upload, download and ranking all stay no-ops
            // while it is null.
            return (_rankings != null);
        }
    }

    /// <summary>
    /// Uploads the score.
    /// </summary>
    public void UploadScore()
    {
        if (_rankings == null)
        {
            return;
        }

        var settings = PlayerSettingManager.Instance
                .Player(GameGlobals.PlayerNumber);

        try
        {
            _rankings.AddScore(settings.PlayerId, settings.HiScore);
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("Error uploading score: {0}", e.Message));
        }
    }

    /// <summary>
    /// Downloads the rankings.
    /// </summary>
    public void DownloadRankings()
    {
        if (_rankings == null)
        {
            return;
        }

        try
        {
            _rankings.LoadScores();
            _downloadState = DownloadState.Downloading;
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("Error downloading rankings: {0}", e.Message));
        }
    }

    /// <summary>
    /// Gets the current ranking if it exists, otherwise 0;
    /// </summary>
    /// <returns>The current ranking.</returns>
    public int GetCurrentRanking()
    {
        if (_rankings == null)
        {
            return 0;
        }
        var rank = 0;
        try
        {
            var settings = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber);
            var scores = _rankings.ToListHighToLow();
            // Ranks are 1-based in high-to-low order, matched by player id. The first match wins.
            for (var i = 1; i <= scores.Count; ++i)
            {
                if (scores[i - 1].playerName == settings.PlayerId)
                {
                    rank = i;
                    break;
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(string.Format("Error retrieving current ranking: {0}", e.Message));
        }

        return rank;
    }
}
