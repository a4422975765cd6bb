/*
 * Runs the title screen. Awake loads localizations, medal data, screen bounds and the music
 * player. Start resets the time scale and plays the theme; on first launch or relaunch it waits in
 * the initial-engagement state, otherwise it sets the menus up at once through DelayedStart.
 * StartLoad loads the active player's settings, and its LoadDone callback sets up the menus,
 * cancels the pending menu reveal and reloads the Title scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using HSGlobals;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// Extra offset beyond the left screen edge, where menus are parked until one is selected into
    /// view.
    /// </summary>
    private const float Menu_OffSceen_X = -1000f;
    private const int _scoreDigitSize = 7;
    private enum State { InitialEngagment, Load, Title }
    private MusicPlayer m_MusicPlayer;
	private Bounds m_ScreenBounds;
	private GameObject _rankText;
    private State _state;
    private Tween _initialMenuDelayTween;
    /// <summary>
    /// Starts empty and is replaced by the scene's MenuSelector objects in DelayedStart, so
    /// SelectMenu finds nothing before then.
    /// </summary>
    private List<MenuSelector> _menus = new List<MenuSelector>();
    /// <summary>
    /// World units left between the top of the screen bounds and the hi-score and rank rows.
    /// </summary>
    public float SafeAreaPaddingY = 40;
    public float InitialMenuDelay = 1f;

    public void ResetUser()
    {
        _state = State.InitialEngagment;
    }

    public void SelectMenu(HSGlobals.GameGlobals.MenuType newMenu)
    {
        if (_menus == null)
        {
            return;
        }

        // Every menu of the matching type is selected, so duplicate menus of one type are all
        // brought into view.
        foreach (var item in _menus)
        {
            if (item.MenuType == newMenu)
            {
                item.SelectToView(true);
            }
        }
    }

    void Awake()
    {
        SceneUtils.LoadLocalizations();
        HSGlobals.GameGlobals.baseMedalAwards.LoadBaseMedalData(HSGlobals.GameGlobals.medalManager);
        m_ScreenBounds = CameraHelper.SceneCameraBounds;
        m_MusicPlayer = AudioUtils.GetMusicPlayer();
    }

    void Start()
    {
        // A time scale of 1 lets the menu delay and the tweens, which follow scaled time by
        // default, run at normal speed.
        Time.timeScale = 1;
        if (InitialEngagementPrompt._firstLaunchOrRelaunch)
        {
            _state = State.InitialEngagment;
        }
        else
        {
            DelayedStart();
        }

        m_MusicPlayer.Play("MusicTheme", 1f);
    }

    void Update()
    {
       
    }

    private void LoadDone()
    {
        DelayedStart();
        // DelayedStart has just scheduled a new reveal tween, so this cancels that tween before
        // the scene reloads.
        if(_initialMenuDelayTween.IsActive())
        {
            _initialMenuDelayTween.Kill();
        }

        SceneManager.LoadScene("Scenes/Title");
    }

    public void StartLoad()
    {
        _state = State.Load;
        SceneUtils.RefreshGamertag(PlatformUserManager.GetActiveUser().GameDisplayName());
        // LoadDone runs only when the settings load calls back, so menu setup and the scene reload
        // wait for it.
        PlayerSettingManager.Instance.Load(GameGlobals.PlayerNumber, LoadDone);
        StoreManager.LoadStorePurchases();
    }

    public void DelayedStart()
    {
        // Half the screen width left of centre, then 1000 further: a screen 1920 wide gives -960 -
        // 1000 = -1960.
        float MenuPositionX = -(m_ScreenBounds.size.x * 0.5f) + Menu_OffSceen_X;
        MenuSelector[] menus = FindObjectsOfType<MenuSelector>();
        // FindObjectsOfType returns an empty array when no MenuSelector exists, so the list can
        // become empty.
        if(menus != null)
        {
            _menus = new List<MenuSelector>(menus);
        }

        foreach (var menu in _menus)
        {
            menu.transform.position = new Vector3(MenuPositionX, menu.YPosition, 0);
        }

        DisplayScoreLabel();
        DisplayScore();
        // Kept in a field so that LoadDone can cancel the reveal.
        _initialMenuDelayTween = DOVirtual.DelayedCall(InitialMenuDelay, () => { SelectMenu(HSGlobals.GameGlobals.MenuType.Main);} );

        SocialPresence.SetRichPresenceInMenu();
        SceneUtils.RefreshGamertag(PlatformUserManager.GetActiveUser().GameDisplayName());
    }

    private void DisplayScoreLabel()
    {
        Rect spriteBounds;
        // The hi-score sprite is built only to measure its width, then destroyed straight away.
        int HiScore = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).HiScore;
        GameObject hiScoreSprite = Charset.Instance.GetIntAsSprite(HiScore, out spriteBounds, _scoreDigitSize, string.Empty, GameGlobals.GameLayers.Default);
        float HiScoreWidth = spriteBounds.width;
        Destroy(hiScoreSprite);
        GameObject userSprite = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("hi"), out spriteBounds, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        float UserSpriteWidth = spriteBounds.width;
        Charset.ColourCharSetSprite(userSprite, ColourHelper.CyanColour);
        // Centres the label over the score: a score 140 units wide puts the label at x = -70, at
        // the top of the screen minus SafeAreaPaddingY.
        float xPosition = -(HiScoreWidth * 0.5f);
        userSprite.transform.localPosition = new Vector3(xPosition, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);
    }

    private void DisplayScore()
    {
        int HiScore = PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).HiScore;
        int offset = HyperSentinel.Localization.LocalizationManager.Instance.Value("hi").Length;         
        Rect spriteBounds;
        // A throwaway sprite of 0 is built with the length of the localized "hi" text as its third
        // argument. It supplies UserSpriteWidth and is then destroyed.
        GameObject userSprite = Charset.Instance.GetIntAsSprite(0, out spriteBounds, offset, string.Empty, GameGlobals.GameLayers.Default);
        float UserSpriteWidth = spriteBounds.width;
        Destroy(userSprite);

        GameObject hiScoreSprite = Charset.Instance.GetIntAsSprite(HiScore, out spriteBounds, _scoreDigitSize, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        Charset.ColourCharSetSprite(hiScoreSprite, ColourHelper.WhiteColour);
        float xPosition = 0;
        // The score starts half that width right of centre, on the same row as the label.
        hiScoreSprite.transform.localPosition = new Vector3(xPosition + UserSpriteWidth * 0.5f, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);
    }

    private void DisplayRankLabel()
    {
        Rect spriteBounds;
        GameObject scoreSprite = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("rank"), out spriteBounds, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        Charset.ColourCharSetSprite(scoreSprite, ColourHelper.CyanColour);

        // The rank label sits a fifth of the half-width right of centre: with extents.x 960, that
        // is x = 192.
        float xPosition = m_ScreenBounds.extents.x * 0.2f;
        scoreSprite.transform.localPosition = new Vector3(xPosition, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);  
    }

    private void DisplayRank(int currentRank)
    {
        // Destroying the previous rank text keeps only one on screen when the rank is redrawn.
        if(_rankText != null)
        {
            Destroy(_rankText);
        }

        Rect spriteBounds;
        GameObject scoreSprite = Charset.Instance.GetStringAsSprite(HyperSentinel.Localization.LocalizationManager.Instance.Value("rank"), out spriteBounds, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        float RankTextWidth = spriteBounds.width;
        Destroy(scoreSprite);

        // A rank of 0 shows "----" instead of a number.
        if (currentRank == 0)
        {
            _rankText = Charset.Instance.GetStringAsSprite("----", out spriteBounds, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        }
        else
        {    
            _rankText = Charset.Instance.GetIntAsSprite(currentRank, out spriteBounds, 4, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.Default);
        }
        
        Charset.ColourCharSetSprite(_rankText, ColourHelper.WhiteColour);

        // Places the rank after its label: with extents.x 960, label width 100 and rank width 80,
        // x = 192 + 50 + 40 = 282.
        float xPosition = m_ScreenBounds.extents.x * 0.2f + RankTextWidth * 0.5f;
        _rankText.transform.localPosition = new Vector3(xPosition + (spriteBounds.width * 0.5f), m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);  
    }

}
