/*
 * Serializable snapshot that pairs each achievement id with its list of completed stage names; the
 * achievement manager produces and consumes it.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class AchievementRecord
{
    [Serializable]
    public struct AchievementStore
    {
        public AchievementStore( string id, List<string> stagesComplete )
        {
            this.id = id;
            this.stagesComplete = stagesComplete;
        }
        public string id;
        public List<string> stagesComplete;
    }

    public List<AchievementStore> progress = new List<AchievementStore>();
}
