using System.Linq;

using UnityEngine;

using DG.Tweening;

using HyperSentinel;

using HSGlobals;

using HyperSentinel.Controller;

//------------------------------------------------------------------------------
//-- MissionSelectOptionsRun class
//--
public class MissionSelectOptionsRun : MonoBehaviour
{
	//--------------------------------------------------------------------
	//-- private variables

	//-- sound player
	SoundFxPlayer			m_SoundPlayer	= null;
	MusicPlayer				m_MusicPlayer	= null;
	TitleLoader				m_titleLoader	= null;
	MenuSelector			m_ParentMenu	= null;
	MissionPanel			m_missionPanel	= null;


	//-- game is starting - lock out user options until ongoing process is complete
	private	bool			_gameStarting	= false;


	//--------------------------------------------------------------------
	//-- access properties

	//-- PlayGameAnimatonOscillations
	public int PlayGameAnimationOscillations = 10;

	//-- PlayGameAnimationTime
	public float PlayGameAnimationTime = 0.5f;



	//--------------------------------------------------------------------
	//-- public

	//-- OptionLeft
	public void OptionLeft(GameGlobals.MenuOptionType optionType)
	{
		// After any change except MissionPlay, the play option is redrawn so its locked state
		// follows the new selection.
		switch (optionType)
		{
		case GameGlobals.MenuOptionType.LevelSelect:
			//-- decrement level
			PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).DecrementLevel();
			RenderLevelSelection();
			RenderMissionInfoDisplay();
			break;

		case GameGlobals.MenuOptionType.GameMode:
			//-- render game mode left
			RenderGameMode(GameGlobals.AvailableGameModes.MoveLeft(PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode));
			break;

		case GameGlobals.MenuOptionType.Skill:
			switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel)
			{
			// Moving left from Normal wraps to the top entry, which is the invincible QA level
			// only when QA mode is allowed.
			case GameGlobals.SkillLevel.Normal:
				if (GameGlobals.AllowQAMode)
				{
					RenderSkillLevel(GameGlobals.SkillLevel.QALevelPlusInvincible);
				}
				else
				{
					RenderSkillLevel(GameGlobals.SkillLevel.Retrogamer);
				}
				break;

			case GameGlobals.SkillLevel.Hard:
				RenderSkillLevel(GameGlobals.SkillLevel.Normal);
				break;

			case GameGlobals.SkillLevel.Retrogamer:
				RenderSkillLevel(GameGlobals.SkillLevel.Hard);
				break;

			// QALevels steps left to Retrogamer, which is the last non-QA entry.
			case GameGlobals.SkillLevel.QALevels:
				RenderSkillLevel(GameGlobals.SkillLevel.Retrogamer);
				break;

			case GameGlobals.SkillLevel.QALevelPlusInvincible:
				RenderSkillLevel(GameGlobals.SkillLevel.QALevels);
				break;
			}
			break;
		}

		//-- render play game
		if (optionType != GameGlobals.MenuOptionType.MissionPlay)
		{
			RenderPlayOption();
		}

	}

	//-- OptionRight
	public void OptionRight(GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
		case GameGlobals.MenuOptionType.LevelSelect:
			//-- increment level
			PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).IncrementLevel();
			RenderLevelSelection();
			RenderMissionInfoDisplay();
			break;

		case GameGlobals.MenuOptionType.GameMode:
			//-- render game mode right
			RenderGameMode(GameGlobals.AvailableGameModes.MoveRight(PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode));
			break;

		case GameGlobals.MenuOptionType.Skill:
			switch (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel)
			{
			case GameGlobals.SkillLevel.Normal:
				RenderSkillLevel(GameGlobals.SkillLevel.Hard);
				break;

			case GameGlobals.SkillLevel.Hard:
				RenderSkillLevel(GameGlobals.SkillLevel.Retrogamer);
				break;

			case GameGlobals.SkillLevel.Retrogamer:
				// Moving right from Retrogamer enters the QA levels only when QA mode is allowed;
				// otherwise it wraps to Normal.
				if (GameGlobals.AllowQAMode)
				{
					RenderSkillLevel(GameGlobals.SkillLevel.QALevels);
				}
				else
				{
					RenderSkillLevel(GameGlobals.SkillLevel.Normal);
				}
				break;

			case GameGlobals.SkillLevel.QALevels:
				RenderSkillLevel(GameGlobals.SkillLevel.QALevelPlusInvincible);
				break;

			case GameGlobals.SkillLevel.QALevelPlusInvincible:
				RenderSkillLevel(GameGlobals.SkillLevel.Normal);
				break;
			}
			break;
		}

		//-- render play game
		if (optionType != GameGlobals.MenuOptionType.MissionPlay)
		{
			RenderPlayOption();
		}

	}

	//-- OptionRun
	public void OptionRun(GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
		case GameGlobals.MenuOptionType.MissionPlay:

            //-- store run from touch at startup time
            GameGlobals.RunFromTouch = m_ParentMenu.lastActionFromType == MenuSelector.ActionFromType.TouchOrMouse;
            // Records whether touch started the run, read at start time, before StartGame.
            Debug.LogFormat("OptionRun:{0}", GameGlobals.RunFromTouch);

            //-- main function - start game mode!
            StartGame();
			break;

		case GameGlobals.MenuOptionType.LevelSelect:
			// Confirming a setting option cycles it rightwards, the same as pressing right.
			OptionRight(optionType);
			break;

		case GameGlobals.MenuOptionType.GameMode:
			OptionRight(optionType);
			break;

		case GameGlobals.MenuOptionType.Skill:
			OptionRight(optionType);
			break;

		case GameGlobals.MenuOptionType.Medals:
			if (m_titleLoader != null)
			{
				m_titleLoader.FadeToCaption(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value("medals") + " ");
			}
			//-- go to medal display swapping in the current menu
			m_ParentMenu.SwapMenuTo("MenuMedalInfo", true);
			break;
		}
	}

	//-- RenderLevelSelection
	public void RenderLevelSelection()
	{
		//-- render set current level
		var levelSetting = GetComponentInChildren<LevelSetting>();
		if (levelSetting != null)
		{
			levelSetting.RenderSetting();
		}
	}

	//-- RenderMissionInfoDisplay
	public void RenderMissionInfoDisplay()
	{
		if (m_missionPanel == null)
		{
			return;
		}

		m_missionPanel.BuildPanel();
	}


	//--------------------------------------------------------------------
	//-- monobehaviour overrides

	//-- called when started
	void Awake()
	{
		//-- sound player
		m_SoundPlayer	= AudioUtils.GetSoundFxPlayer();
		m_MusicPlayer	= AudioUtils.GetMusicPlayer();

		//-- has to be called in Awake to ensure
		//-- found before any 1st frame updates
		m_missionPanel = GetComponentInChildren<MissionPanel>();

		//-- load title loader
		var title = GameObject.Find(GameGlobals.GameObjectTags.HyperSentinelTitle);
		if (title != null)
		{
			m_titleLoader = title.GetComponent<TitleLoader>();
		}

		//-- ensure last game mode used at start
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).ResetToLastGameMode();
	}

	//-- called on 1st game frame
	void Start()
	{
		// m_ParentMenu is only set in Start; RenderPlayOption and OptionRun use it, so they must
		// not be called before this runs.
		m_ParentMenu = GetComponentInParent<MenuSelector>();
	}

	//--------------------------------------------------------------------
	//-- private

	//---------------------------------------------------------
	//-- StartGame
	//--
	private	void	StartGame()
	{
		// Blocks repeat presses while the start animation and scene fade are running.
		if (_gameStarting)
		{
			return;
		}

		//-- validate start game
		if (!PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).IsStartGameValid())
		{
			//-- play reject sound
			m_SoundPlayer.Play("OptionReject", 0.0f);
			// An invalid start plays a reject sound and leaves _gameStarting false, so the player
			// can change settings and try again.
			return;
		}

		// Set only after validation passes, so the lockout applies just to a real start.
		_gameStarting = true;

		//-- ensure mixer off for single player games
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).MixerModeOn = false;

		//-- save all players game modes
		PlayerSettingManager.Instance.Save(HSGlobals.GameGlobals.PlayerNumber);

		//-- play game start
		m_SoundPlayer.Play("PlayGame", 0.0f);

		//-- bit of a flasher
		AnimatePlayGame();
	}

	//---------------------------------------------------------
	//-- AnimatePlayGame
	//-- play game animation
	//--
	private	void AnimatePlayGame()
	{
		var camera  = CameraHelper.GetSceneCamera();

		//-- store current orthographic size
		var currentOrthoSize = camera.orthographicSize;

		//-- shake positions
		camera.DOShakePosition(1.5f, 3.0f, 20, 90.0f);
		camera.DOShakeRotation(1.5f, 3.0f, 20, 90.0f);

		//-- start controller vibration
		ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);

		//-- tween to the current focused point
		var seqTo = DOTween.Sequence();
		// Each half-step lasts Time / (Osc * 2); with the defaults that is 0.5 / 20 = 0.025 s, and
		// 10 loops of two steps give 0.5 s in all. The shake runs for 1.5 s regardless.
		seqTo.Append(camera.DOOrthoSize(currentOrthoSize * 1.2f,  PlayGameAnimationTime / (PlayGameAnimationOscillations * 2.0f)));
		seqTo.Append(camera.DOOrthoSize(currentOrthoSize * 0.9f,  PlayGameAnimationTime / (PlayGameAnimationOscillations * 2.0f)));
		seqTo.SetLoops(PlayGameAnimationOscillations);
		// The orthographic size is restored before loading so the camera is left unzoomed, since
		// the last step ends at 0.9 times the size.
		seqTo.Play().OnComplete(() => 
		{
			//-- reset camera position
			camera.orthographicSize = currentOrthoSize;

			//-- load gameplay mode
			LoadGameplayScene();
		});


	}

	//---------------------------------------------------------
	//-- LoadGameplayScene
	//--
	private	void	LoadGameplayScene()
	{
		//-- start new game to initialize game mode wrapper
		//--
		var level = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel;
		// The new game is started before the scene name is built, reading CurrentLevel again
		// afterwards.
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).StartNewGame(level);

		//-- fade music
		m_MusicPlayer.FadeToVolume(0.0f, PlayGameAnimationTime);

		//-- build level scene name
		var levelNum = ("0" + PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel);
		// Pads to two digits, so level 3 becomes "03" and level 12 becomes "12"; levels of 100 or
		// more keep only their last two digits.
		levelNum = levelNum.Substring(levelNum.Length-2);
		string levelName = string.Format("Level{0}", levelNum);

		//-- start fade to level
		SceneFader.Instance.FadeToScene(levelName, false);
	}

	//---------------------------------------------------------
	//-- RenderGameMode
	//-- render game mode
	//--
	private	void RenderGameMode(GameGlobals.GameMode gameMode)
	{
		//-- update game mode
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SetGameMode(gameMode);

		//-- render game mode
		var gameModeSetting = GetComponentInChildren<GameModeSetting>();
		if (gameModeSetting != null)
		{
			gameModeSetting.RenderSetting();
		}

		//-- render mission info
		RenderMissionInfoDisplay();
	}

	//---------------------------------------------------------
	//-- RenderPlayOption
	//-- render play option
	//--
	public	void RenderPlayOption()
	{
		//-- locate play game option
		var missionPlay = m_ParentMenu.FindOption(GameGlobals.MenuOptionType.MissionPlay);
		// Throws if the parent menu has no MissionPlay option or the option has no OptionRender.
		OptionRender missionPlayOptionRender = missionPlay.GetComponent<OptionRender>();

		//-- render locked if permission to start denied
		missionPlayOptionRender.RenderOptionText(!PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).IsStartGameValid());
	}

	//---------------------------------------------------------
	//-- RenderSkillLevel
	//-- render skill level
	//--
	private void RenderSkillLevel(GameGlobals.SkillLevel skillLevel)
	{
		//-- update skill level
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).SkillLevel = skillLevel;

		//-- render set skill level
		var skillSetting = GetComponentInChildren<SkillSetting>();
		if (skillSetting != null)
		{
			skillSetting.RenderSetting();
		}

		//-- reset 1st level to make life easier when changing skill - especially into QA
		PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentLevel = 1;

		//-- make sure current level refreshed otherwise can be looking at a level that does not exist in current skill mode
		RenderLevelSelection();

		//-- update mission panel
		RenderMissionInfoDisplay();
	}
}
