using UnityEngine;

using HyperSentinel;

//------------------------------------------------------------------------------
//-- Mission Panel Element
//-- Populates a level element in Mission Play
//--
public class MissionPanelElement : MonoBehaviour
{
	//--------------------------------------------------------------------
	//-- properties

	//-- Mission Element Medal Prefab
	public GameObject MissionElementMedalPrefab = null;

	//-- Game Mode Sprites
	public Sprite GameModeCompleteSprite	= null;
	public Sprite GameModeUnlockedSprite	= null;
	public Sprite GameModeLockedSprite		= null;
	public Sprite GameModeSelectedSprite	= null;

	//--------------------------------------------------------------------
	//-- private variables

	//-- level object
	private GameObject _levelObject			= null;

	//-- medal panel
	private GameObject _medalPanel			= null;

	//-- game mode Pips
	private GameObject _arcadeModePip		= null;
	private GameObject _hordeModePip		= null;
	private GameObject _bossModePip			= null;

	//-- level text
	private GameObject _levelText			= null;

	//--------------------------------------------------------------------
	//-- exposed editor variables
	//

	//-- level number
	public int LevelNumber = 1;

	//-- level scale
	public float LevelScale				= 1.0f;

	//-- level colour
	public Color LevelColour			= ColourHelper.YellowColour;

	//--------------------------------------------------------------------
	//-- monobehaviour overrides

	//------------------------------------------------------------
	//-- Awake
	//-- called when started
	//--
	private void Awake ()
	{
		// Each child lookup is optional; a missing child leaves its field null, and
		// UpdateLevelObject then returns early for a missing "Level" child.
		var levelTransform = transform.Find("Level");
		if (levelTransform != null)
		{
			_levelObject = levelTransform.gameObject;
		}

		var medalPanel = transform.Find("Medals");
		if (medalPanel != null)
		{
			_medalPanel = medalPanel.gameObject;
		}

		var arcadeModePip = transform.Find("ArcadeMode");
		if (arcadeModePip != null)
		{
			_arcadeModePip = arcadeModePip.gameObject;
		}

		// The horde pip is found under the child name "SurgeMode", not "HordeMode".
		var hordeModePip = transform.Find("SurgeMode");
		if (hordeModePip != null)
		{
			_hordeModePip = hordeModePip.gameObject;
		}

		var bossModePip = transform.Find("BossMode");
		if (bossModePip != null)
		{
			_bossModePip = bossModePip.gameObject;
		}
	}

	//------------------------------------------------------------
	//-- Init
	//-- called on 1st game frame
	//--
	private void Start ()
	{
		// Runs in Start so the children found in Awake are already cached before the text and
		// medals are built.
		UpdateLevelObject();

		//-- create medal stars
		CreateMedalStars();
	}


	//--------------------------------------------------------------------
	//-- public
	
	//------------------------------------------------------------
	//-- UpdateLevelObject
	//-- rebuild level object
	//--
	public	void	UpdateLevelObject()
	{
		if (_levelObject == null)
		{
			// Without a "Level" child there is nowhere to parent the text, so nothing is drawn.
			return;
		}

		//-- remove previous level text
		if (_levelText != null)
		{
			// Destroy is deferred to the end of the frame, so the old text may still render for
			// one more frame beside the new one.
			GameObject.Destroy(_levelText);
		}

		//-- get level string

		//-- create string
		Rect spriteRect;
		// The sprite is centred on its own origin, so the x shift of half its width makes it start
		// at the parent's origin.
		_levelText = Charset.Instance.GetStringAsSprite(LevelMapper.LevelName(LevelNumber), out spriteRect, HSGlobals.GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);

		//-- add charset to mission element
		_levelText.transform.parent = _levelObject.transform;

		//-- set local position and scale
		_levelText.transform.localPosition	= new Vector3(spriteRect.width * 0.5f, 0.0f);
		_levelText.transform.localScale		= new Vector3(LevelScale, LevelScale, LevelScale);

		//-- colour
		Charset.ColourCharSetSprite(_levelText, LevelColour);
	}

	//------------------------------------------------------------
	//-- UpdateModePips
	//-- update game mode play completion pips
	//--
	public	void UpdateModePips(bool ignoreSelected = false, bool setAllLocked = false)
	{
		//-- load helper player settings
		var playerSettings = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

		//-- Arcade pip
		var missionData	= playerSettings.MissionRecords.ArcadeMissionData(playerSettings.SkillLevel)[LevelNumber-1];
		// LevelNumber is 1-based, so it is reduced by one to index the mission arrays; a value of
		// 0 or one past the last level would throw.
		var renderer	= _arcadeModePip.GetComponent<SpriteRenderer>();
		DrawPip(missionData, renderer, HSGlobals.GameGlobals.GameMode.Arcade, ignoreSelected, setAllLocked);

		//-- Horde pip
		missionData	= playerSettings.MissionRecords.HordeMissionData(playerSettings.SkillLevel)[LevelNumber-1];
		renderer	= _hordeModePip.GetComponent<SpriteRenderer>();
		DrawPip(missionData, renderer, HSGlobals.GameGlobals.GameMode.Horde, ignoreSelected, setAllLocked);

		//-- Boss pip
		missionData	= playerSettings.MissionRecords.BossRunMissionData(playerSettings.SkillLevel)[LevelNumber-1];
		renderer	= _bossModePip.GetComponent<SpriteRenderer>();
		DrawPip(missionData, renderer, HSGlobals.GameGlobals.GameMode.BossRun, ignoreSelected, setAllLocked);
	}

	//------------------------------------------------------------
	//-- UpdateMedalStars
	//-- redraw medal stars
	//--
	public	void	UpdateMedalStars()
	{
		//-- destroy previous
		var medalElements = _medalPanel.transform.GetComponentsInChildren<MissionElementMedal>();
		// Old medals are removed before new ones are made so that the five stars do not stack on
		// repeated redraws.
		foreach (var medal in medalElements)
		{
			GameObject.Destroy(medal.gameObject);
		}

		//-- redraw medal stars
		CreateMedalStars();
	}

	//------------------------------------------------------------
	//-- private

	//------------------------------------------------------------
	//-- DrawPip
	//-- draw game mode completion pip
	//--
	private	void DrawPip(HyperSentinel.LevelMissionData missionData, SpriteRenderer renderer, HSGlobals.GameGlobals.GameMode gameMode, bool ignoreSelected, bool setAllLocked)
	{
		// setAllLocked overrides the saved state, so every pip draws locked whatever has been
		// completed or unlocked.
		if (setAllLocked)
		{
			DrawPipLocked(renderer, gameMode, ignoreSelected);			
		}
		else if (missionData.IsCompleted)
		{
			DrawPipComplete(renderer, gameMode, ignoreSelected);
		}
		else if (missionData.IsUnlocked)
		{
			DrawPipUnlocked(renderer, gameMode, ignoreSelected);
		}
		else
		{
			DrawPipLocked(renderer, gameMode, ignoreSelected);
		}
	}

	//------------------------------------------------------------
	//-- DrawPipComplete
	//-- draw game mode completion pip
	//--
	private	void DrawPipComplete(SpriteRenderer renderer, HSGlobals.GameGlobals.GameMode gameMode, bool ignoreSelected)
	{
		//-- load helper player settings
		var playerSettings = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

		//-- white?
		if (!ignoreSelected && playerSettings.CurrentLevel == LevelNumber && playerSettings.GameMode == gameMode)
		{
			// The selected level and mode pip is drawn white to mark the player's current choice;
			// ignoreSelected turns that highlight off.
			renderer.sprite = GameModeCompleteSprite;
			renderer.color	= ColourHelper.WhiteColour;
		}
		else
		{	renderer.sprite = GameModeCompleteSprite;
			renderer.color	= ColourHelper.GreenColour;
		}
	}

	//------------------------------------------------------------
	//-- DrawPipUnlocked
	//-- draw game mode unlocked pip
	//--
	private	void DrawPipUnlocked(SpriteRenderer renderer, HSGlobals.GameGlobals.GameMode gameMode, bool ignoreSelected = false)
	{
		//-- load helper player settings
		var playerSettings = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

		//-- white?
		if (!ignoreSelected && playerSettings.CurrentLevel == LevelNumber && playerSettings.GameMode == gameMode)
		{
			// A selected unlocked pip borrows the complete sprite in white so the current choice
			// stands out; no colour is set otherwise, so the previous tint stays.
			renderer.sprite = GameModeCompleteSprite;
			renderer.color	= ColourHelper.WhiteColour;
		}
		else
		{	renderer.sprite = GameModeUnlockedSprite;
		}
	}

	//------------------------------------------------------------
	//-- DrawPiplocked
	//-- draw game mode locked pip
	//--
	private	void DrawPipLocked(SpriteRenderer renderer, HSGlobals.GameGlobals.GameMode gameMode, bool ignoreSelected = false)
	{
		//-- load helper player settings
		var playerSettings = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber);

		//-- white?
		if (!ignoreSelected && playerSettings.CurrentLevel == LevelNumber && playerSettings.GameMode == gameMode)
		{
			// A selected locked pip is shown gray with the complete sprite, so it stays distinct
			// from an unlocked selection.
			renderer.sprite = GameModeCompleteSprite;
			renderer.color	= ColourHelper.GrayColour;
		}
		else
		{	renderer.sprite = GameModeLockedSprite;
		}
	}

	//------------------------------------------------------------
	//-- CreateMedalStars
	//-- populate medal stars
	//--
	private	void	CreateMedalStars()
	{
		var	xShift = 0.0f;

		// Always five medals, placed 10 units apart at half scale, at x = 0, 10, 20, 30 and 40.
		for (var i = 0; i < HSGlobals.GameGlobals.Medals_Maximum; i++)
		{
			//-- instance mission element medal prefab
			var medalStar = GameObject.Instantiate(MissionElementMedalPrefab);

			//-- parent to medals object
			medalStar.transform.parent = _medalPanel.transform;

			//-- set position and scale
			medalStar.transform.localPosition	= new Vector3(xShift, 0.0f, 0.0f);
			medalStar.transform.localScale		= new Vector3(0.5f,  0.5f,  0.5f);

			//-- setup medal star
			BuildMedalStar(medalStar, i);

			//-- shift along
			xShift += 10.0f;
		}
	}

	//------------------------------------------------------------
	//-- BuildMedalStar
	//-- build specific medal star
	//--
	private	void	BuildMedalStar(GameObject medalStar, int medalIndex)
	{
		if (medalStar == null)
		{
			return;
		}

		//-- load medal component
		MissionElementMedal missionElementMedal = medalStar.GetComponent<MissionElementMedal>();

		//-- set data
		missionElementMedal.MedalIndex	= medalIndex + 1;
		missionElementMedal.LevelNumber	= LevelNumber;

		//-- set medal state
		missionElementMedal.SetMedalState();
	}
}
