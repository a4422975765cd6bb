/*
 * Tracks which of an achievement's stages are complete and reports the percentage and unlocked
 * state. Each time a known stage is marked, it sends the percentage to the platform service. Stage
 * names outside the achievement's set are ignored, and a repeated stage is stored only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementProgress
{
	Achievement _achievement;
	List<string> _stagesComplete;

	public AchievementProgress( Achievement ach )
	{
		_achievement = ach;
		_achievement.progress = this;
		_stagesComplete = new List<string>();
	}

	public string id { get { return _achievement.id; } }
	public List<string> stagesComplete { get { return _stagesComplete; } set { _stagesComplete = value; } }
	public HashSet<string> stages { get { return _achievement.stages; } }

	public bool unlocked
	{
        get
        {
            // Unlocked means the completed list holds exactly the required set.
            return stages.SetEquals(_stagesComplete);         
        }
    }
    public int percentageComplete
    {
        get
        {
            // The result is truncated, so 2 of 3 stages gives 66.66 and then 66.
            return (int)(100.0f * ((float)_stagesComplete.Count / (float)stages.Count));
        }
    }

    public void ResetProgress()
    {
        _stagesComplete = new List<string>();
    }

	public void SetStageComplete( string stageID )
	{
		if (stages.Contains( stageID ))
		{
			if (!_stagesComplete.Contains( stageID ))
			{
				_stagesComplete.Add( stageID );
			}

            // These comma-joined strings feed only the log lines below.
            string strStages = string.Empty;
            foreach (var item in stages)
		    {
			    strStages += item;
			    strStages += ",";
            }

            var strCompStages = string.Empty;
            foreach (var item in _stagesComplete)
		    {
			    strCompStages += item;
			    strCompStages += ",";
		    }

            PlatformServiceManager.UpdateAchievement(_achievement.id, percentageComplete);    // Store the achievement as a percentage.

            if (unlocked)
            {
	            Debug.Log(string.Format( "AcUnlock:ID={0}, {1}%, CS:{2} S:{3}", id, percentageComplete, strCompStages, strStages ));
            }
            else
            {
                Debug.Log(string.Format( "AcAdvanced:ID={0}, {1}%, CS:{2} S:{3}", id, percentageComplete, strCompStages, strStages ));
            }
		}
	}
}
