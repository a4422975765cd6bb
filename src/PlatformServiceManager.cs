/*
 * Starts Google Play Games once per process, signs the user in and reports achievement progress
 * through Unity's Social API. Start initializes, activates and authenticates only while the static
 * isGooglePlayInitialised flag is false, so instances created later by scene reloads skip that
 * work. The sign-in result arrives in SignInCallback. UpdateAchievement maps a game achievement
 * key through GetAchievementPlatformName before reporting it. GetLanguageCode picks a locale
 * string from the device language.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

// Sets up the Platform Services (Google Play), signs user in
class PlatformServiceManager : MonoBehaviour
{
    /// <summary>
    /// The flag is static, so it outlives scene reloads, and nothing shown here clears it once
    /// Start has set it.
    /// </summary>
    public static bool isGooglePlayInitialised = false;

	private void Start()
    {
        // This is a one-off for the Google Play services, so we can use a bool to control
        if (!isGooglePlayInitialised)
        {
            // Initialise Google Play Games
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            // The platform instance must be configured before Activate makes it the Social API
            // implementation.
            PlayGamesPlatform.InitializeInstance(config);
            
            // Enable debugging output
            PlayGamesPlatform.DebugLogEnabled = true;

            // Activate Google Play Games
            PlayGamesPlatform.Activate();

            // Authentication finishes asynchronously. The flag is set right after the request
            // rather than on success, so later Start calls do not retry a failed sign-in.
            PlayGamesPlatform.Instance.Authenticate((bool success) => { SignInCallback(success); }, false);
            isGooglePlayInitialised = true;
        }
        
    }

    // The Platform Services get recreated each time we reload-level, this will sort it out
    public static void Reset()
    {
        // Sets only the engagement prompt's relaunch flag; the Google Play initialised flag is
        // left unchanged.
        InitialEngagementPrompt._firstLaunchOrRelaunch = true;
    }

    public void SignInCallback(bool success)
    {
        if (success)
        {
            Debug.Log("Signed in");
            // After a successful sign-in, Play Games popups appear at the bottom of the screen.
            PlayGamesPlatform.Instance.SetGravityForPopups(Gravity.BOTTOM);
        }
        else
        {
            Debug.Log("Sign in failed");
        }
    }

    public static bool UpdateAchievement(string platformAchievementID, int percentageComplete)
    {
        try
        {
            // When nobody is signed in, nothing is reported and the method still returns true. A
            // false result means only that an exception was caught.
            if (PlayGamesPlatform.Instance.localUser.authenticated)
            {
                // Progress is sent as a percentage. The completion callback ignores the result, so
                // a rejected report goes unnoticed here.
                Social.ReportProgress(GetAchievementPlatformName(platformAchievementID), percentageComplete, (bool success) => { });
            }
        }
        catch (Exception exception)
        {
            Debug.Log(exception.Message);
            return false;
        }
        return true;
    }

    public static string GetLanguageCode()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.French:
                {
                    return "fr-fr";
                }

            case SystemLanguage.German:
                {
                    return "de-de";
                }

            case SystemLanguage.Spanish:
                {
                    return "es-es";
                }

            case SystemLanguage.Portuguese:
                {
                    return "pt-pt";
                }

            case SystemLanguage.Italian:
                {
                    return "it-it";
                }
        }

        // Any language not listed above, English included, falls back to the British English code.
        return "en-gb";
    }

    /// <summary>
    /// Maps a game-side achievement key to its platform id. Keys must match exactly, including
    /// case, and an unknown key returns an empty string.
    /// </summary>
    public static string GetAchievementPlatformName(string platformAchievementID)
    {
        switch (platformAchievementID)
        {
            case "ArcadePlayer": return "ACHIEVEMENT_ID_ARCADE_PLAYER";
            case "ArcadeRegular": return "ACHIEVEMENT_ID_ARCADE_REGULAR";
            case "ArcadeMaster": return "ACHIEVEMENT_ID_ARCADE_MASTER";
            case "ArcadeLegend": return "ACHIEVEMENT_ID_ARCADE_LEGEND";
            case "ArcadeGod": return "ACHIEVEMENT_ID_ARCADE_GOD";
            case "GuardianDefeater": return "ACHIEVEMENT_ID_GUARDIAN_DEFEATER";
            case "GuardianDestroyer": return "ACHIEVEMENT_ID_GUARDIAN_DESTROYER";
            case "GuardianSlayer": return "ACHIEVEMENT_ID_GUARDIAN_SLAYER";
            case "GuardianObliterator": return "ACHIEVEMENT_ID_GUARDIAN_OBLITERATOR";
            case "GuardianGod": return "ACHIEVEMENT_ID_GUARDIAN_GOD";
            case "HordeMaster": return "ACHIEVEMENT_ID_HORDE_MASTER";
            case "HordeGod": return "ACHIEVEMENT_ID_HORDE_GOD";
            case "MedalWinner": return "ACHIEVEMENT_ID_MEDAL_WINNER";
            case "AllMedals1A": return "ACHIEVEMENT_ID_ALL_MEDALS_1A";
            case "AllMedals1B": return "ACHIEVEMENT_ID_ALL_MEDALS_1B";
            case "AllMedals1C": return "ACHIEVEMENT_ID_ALL_MEDALS_1C";
            case "AllMedals2A": return "ACHIEVEMENT_ID_ALL_MEDALS_2A";
            case "AllMedals2B": return "ACHIEVEMENT_ID_ALL_MEDALS_2B";
            case "AllMedals2C": return "ACHIEVEMENT_ID_ALL_MEDALS_2C";
            case "AllMedals3A": return "ACHIEVEMENT_ID_ALL_MEDALS_3A";
            case "AllMedals3B": return "ACHIEVEMENT_ID_ALL_MEDALS_3B";
            case "AllMedals3C": return "ACHIEVEMENT_ID_ALL_MEDALS_3C";
            case "AllMedals4A": return "ACHIEVEMENT_ID_ALL_MEDALS_4A";
            case "AllMedals4B": return "ACHIEVEMENT_ID_ALL_MEDALS_4B";
            case "AllMedals5A": return "ACHIEVEMENT_ID_ALL_MEDALS_5A";
            case "MedalGod": return "ACHIEVEMENT_ID_MEDAL_GOD";
            case "100%Normal": return "ACHIEVEMENT_ID_COMPLETE_NORMAL";
            case "100%Hard": return "ACHIEVEMENT_ID_COMPLETE_HARD";
            case "100%Retro": return "ACHIEVEMENT_ID_COMPLETE_RETRO";
            case "100%Hyper": return "ACHIEVEMENT_ID_COMPLETE_HYPER";
            case "HighScoreArcade": return "ACHIEVEMENT_ID_HIGH_SCORE_ARCADE";
            case "SurvivalLegend": return "ACHIEVEMENT_ID_HIGH_SCORE_HORDE";
            case "HighScoreBossRun": return "ACHIEVEMENT_ID_HIGH_SCORE_BOSS_RUN";
            case "HighScoreHero": return "ACHIEVEMENT_ID_HIGH_SCORE_HERO";
        }
        
        return string.Empty;
    }

    public static class PluginManager
    {
        private static bool pluginsInitialized = false;

        /// <summary>
        /// The first call sets the flag, and every later call returns at once.
        /// </summary>
        public static void LoadPlugins()
        {
            if (pluginsInitialized)
            {
                return;
            }

            pluginsInitialized = true;
        }
    }
}
