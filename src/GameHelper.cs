/*
 * Sets the game's time speed, keeps the physics step proportional to it, and reports whether time
 * is stopped.
 */
using UnityEngine;

public static class GameHelper
{
    public static void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }

    public static bool IsInPauseTime
    {
        get
        {
            return Time.timeScale <= 0f;
        }
    }
}
