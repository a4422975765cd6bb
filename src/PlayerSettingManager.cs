/*
 * Keeps the in-memory PlayerSettings behind a lazily created singleton and moves the active user's
 * entry to and from storage through LoadSaveManager. Load is asynchronous: it stores the caller's
 * callback and starts the read. OnLoadDone later installs the loaded or fresh settings, feeds the
 * medal and achievement managers, and then invokes the callback. Save first copies achievement
 * progress into the settings so that both are written together.
 */
using UnityEngine;
using HyperSentinel;
using System.Collections.Generic;

public class PlayerSettingManager
{

    public delegate void OnLoadComplete();

    /// <summary>
    /// Holds the callback between Load and OnLoadDone. Calling Load again before the first load
    /// finishes replaces it.
    /// </summary>
    OnLoadComplete _onLoadComplete;


    static PlayerSettingManager m_instance = null;

    public static PlayerSettingManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                if (m_instance == null)
                    m_instance = new PlayerSettingManager();
            }

            return m_instance;

        }
    }


    /// <summary>
    /// Index playerNumber - 1 holds that player's settings. In this class only the constructor adds
    /// an entry, at index 0, so 1 is the only player number the indexing methods below accept.
    /// </summary>
    List<PlayerSettings> m_PlayerSettings = new List<PlayerSettings>();


    public PlayerSettingManager()
    {
        m_PlayerSettings.Add(new PlayerSettings()); //add default so that this will always return valid Setting Object
    }

    /// <summary>
    /// Accessor method to return stored Player Settings - existing players will be from savegame, new players will have be generated with defaults.
    /// </summary>
    /// <param name="playerNumber">1 based Player Number Id</param>
    /// <returns></returns>
    public PlayerSettings Player(int playerNumber)
    {
        // A number past the end of the list gets a fresh PlayerSettings that is not stored, so
        // changes made to it are neither kept nor saved.
        if (m_PlayerSettings.Count >= playerNumber)
            return m_PlayerSettings[playerNumber - 1];

        Debug.Log(string.Format("Player No. {0} does not exist", playerNumber));

        return new PlayerSettings();


    }

    public void OnSaveDone(bool bSuccess)
    {
        
    }

    void OnLoadDone(PlayerSettings loadedPlayerSetttings)
    {           

        // Null means nothing was loaded. A fresh PlayerSettings then takes the slot and its medal
        // storage goes to the medal record, while achievement progress is left as it was.
        if (loadedPlayerSetttings != null)
        {
            HSGlobals.GameGlobals.medalManager.medalsRecord.SetStorage(loadedPlayerSetttings.MedalsRecordArray);
            HSGlobals.GameGlobals.achievementManager.RestoreProgress(loadedPlayerSetttings.AchievementRecord);
            
            m_PlayerSettings[PlatformUserManager.GetActiveUser().playerNumber - 1] = loadedPlayerSetttings;
        }
        else
        {
            m_PlayerSettings[PlatformUserManager.GetActiveUser().playerNumber - 1] = new PlayerSettings();
            HSGlobals.GameGlobals.medalManager.medalsRecord.SetStorage(m_PlayerSettings[PlatformUserManager.GetActiveUser().playerNumber - 1].MedalsRecordArray);
        }

        // Runs on both paths after the slot is filled, so the callback sees the new settings.
        _onLoadComplete();

    }


    public void Save(int dummyPlayerNumber)
    {
        LoadSaveManager.Saver _saver = new LoadSaveManager.Saver();

        PlayerSettings settings = m_PlayerSettings[PlatformUserManager.GetActiveUser().playerNumber - 1];        
        
        //tack on achievements
        settings.AchievementRecord = HSGlobals.GameGlobals.achievementManager.StoreProgress();

        _saver.Save(settings, OnSaveDone);

    }

    //load is async, so preferably call this when you need it and not at the start for code flow                    
    public void Load(int dummyPlayerNumber, OnLoadComplete onLoadComplete )
    {

        // Load only starts the read; the stored settings are replaced later, in OnLoadDone.
        _onLoadComplete = onLoadComplete;

        LoadSaveManager.Loader<PlayerSettings> _loader = new LoadSaveManager.Loader<PlayerSettings>();

        _loader.Load(HSGlobals.GameGlobals.PlayerNumber, OnLoadDone);

        HiScoreDebugLog();

    }

    public void ResetPlayerData(int playerNumber, bool useTestData)
    {
        // Resets the slot together with the global medal and achievement state, so all three start
        // over together.
        m_PlayerSettings[playerNumber - 1] = new PlayerSettings();

        //reset medal data
        HSGlobals.GameGlobals.medalManager.medalsRecord.ResetStorage();

        //reset achievement data
        HSGlobals.GameGlobals.achievementManager.ResetProgress();

        if (useTestData)
        {
            PlayerSettings settings = m_PlayerSettings[playerNumber - 1];

            settings.MissionRecords = new PlayerMissions();
        }

    }

    void HiScoreDebugLog()
    {

        int playerNumber = HSGlobals.GameGlobals.PlayerNumber;

        PlayerSettings settings = Player(playerNumber);
        Debug.Log(string.Format("Normal HiScore: {0}", settings.GetHiScore(HSGlobals.GameGlobals.SkillLevel.Normal)));

        Debug.Log(string.Format("Hard HiScore: {0}", settings.GetHiScore(HSGlobals.GameGlobals.SkillLevel.Hard)));

        Debug.Log(string.Format("Retro HiScore: {0}", settings.GetHiScore(HSGlobals.GameGlobals.SkillLevel.Retrogamer)));

        Debug.Log(string.Format("HiScore: {0}", settings.HiScore));
    }

}
