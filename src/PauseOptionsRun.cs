/*
 * Runs the choices of the pause menus. OptionRun can resume through the parent MenuSelector or
 * restart the current level. It can also swap to the settings or medal menus with a localized
 * caption. Quit goes to the title in surge mode and to the saved end-game score otherwise. The
 * parent MenuSelector is found in Start and the GameplayManager in Awake, so OptionRun needs both
 * to have run.
 */
using UnityEngine;
using HSGlobals;
using HyperSentinel.Localization;

public class PauseOptionsRun : MonoBehaviour
{
	private MenuSelector m_ParentMenu;
	private GameObject _currentCaption;
	public float MenuCaptionScale = 2.5f;
	public Color MenuCaptionColour = ColourHelper.WhiteColour;
	private GameplayManager _gameplayManager;

   public void DisplayCaption(string caption, Transform parentMenu, float xPos, float yPos)
   {
		// Keeps one caption per instance, destroying the previous caption before creating the
		// next.
		if (_currentCaption != null)
		{
			Destroy(_currentCaption);
		}

		Rect logoRect;
		_currentCaption = Charset.Instance.GetStringAsSprite(caption, out logoRect, GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
		_currentCaption.transform.parent = parentMenu;
		_currentCaption.transform.localScale = new Vector3(MenuCaptionScale, MenuCaptionScale, MenuCaptionScale);

        // No need to center as anchored to center of parentMenu"s panel.
        _currentCaption.transform.localPosition = new Vector3(xPos, yPos, 1f); 

		Charset.ColourCharSetSprite(_currentCaption, MenuCaptionColour);
   }

    private void Awake()
    {
        // Get a reference to the Game controller.
        GameObject gamePlayControllerObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gamePlayControllerObject != null)
        {
            _gameplayManager = gamePlayControllerObject.GetComponent <GameplayManager>();
        }
    }

    private void Start()
    {
        // Searches this object and its parents, so the option must sit under a MenuSelector.
        m_ParentMenu = GetComponentInParent<MenuSelector>();
    }

    private void Update()
    {
    }

	public void OptionRun(GameGlobals.MenuOptionType optionType)
	{
   	switch (optionType) 
		{
			// Resume Game
			case GameGlobals.MenuOptionType.Resume:
   			m_ParentMenu.UnPauseGameplayScene ();
   		break;
         
			// Retry
         case GameGlobals.MenuOptionType.Retry:
   			// Time.timeScale carries over between scenes, so it is reset to 1 before leaving the
   			// paused scene.
   			GameHelper.SetTimeScale(1.0f);
   			ReLoadGameplayScene();
   		break;

			 // Options
         case GameGlobals.MenuOptionType.Options:
				// Found by name, and GameObject.Find skips inactive objects, so the menu must be
				// active or this option does nothing.
				GameObject optionsMenu = GameObject.Find("MenuSettings");
   			if (optionsMenu != null)
   			{
  // The caption is parented to the target menu at local (90, 54) before the swap.
  DisplayCaption(" " + LocalizationManager.Instance.Value("options") + " ", optionsMenu.transform, 90f, 54f);
      			m_ParentMenu.SwapMenuTo(optionsMenu.name);
      		}
   		break;

			// Medals
         case GameGlobals.MenuOptionType.Medals:
				GameObject medalInfoMenu = GameObject.Find("MenuMedalInfo");
   			if (medalInfoMenu != null)
   			{
      		        DisplayCaption(" " + LocalizationManager.Instance.Value("medals") + " ", medalInfoMenu.transform, 90f, 40f);
      			m_ParentMenu.SwapMenuTo(medalInfoMenu.name);
      		}
   		break;

			// End Game
         case GameGlobals.MenuOptionType.Quit:
				if (_gameplayManager.IsMixerOn)
				{
					StopMixerSurvival();
				}
   			GameHelper.SetTimeScale(1.0f);
				if (_gameplayManager.IsSurgeMode)
				{
      	   LoadTitleScene();
				}
				else
				{
					LoadEndGameScene();
				}

   		break;

		}
	}

	private void StopMixerSurvival()
	{
	}
	
	private void ReLoadGameplayScene()
	{
      // Called before FadeToScene, so only the tweens already running are stopped.
      DG.Tweening.DOTween.KillAll();
		PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).RetryLevel();
		
		string currentLevelID = "0" + PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentLevel;
		// Keeps the last two characters, so level 7 gives "Level07" and level 12 gives "Level12".
		currentLevelID = currentLevelID.Substring(currentLevelID.Length - 2);
		string currentLevelName = string.Format("Level{0}", currentLevelID);
		SceneFader.Instance.FadeToScene(currentLevelName);
		
		// The camera and HUD changes follow the fade call; FindGameObjectWithTag returns null when
		// nothing has the tag, hence the checks.
		GameObject camera = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.MainCamera);
		if (camera != null) 
		{
			camera.transform.position = new Vector3(999f, 999f, -20f);
		}
		
		GameObject HUD = GameObject.FindGameObjectWithTag ("HUD");
		if (HUD != null) 
		{
			HUD.SetActive(false); 
		}
	}
	
   private void LoadEndGameScene()
   {
      // Progress is saved only on this path; the surge-mode quit goes to the title without saving.
      PlayerSettingManager.Instance.Save(GameGlobals.PlayerNumber);
      DG.Tweening.DOTween.KillAll();
		SceneFader.Instance.FadeToScene("EndGameScore");
   }

   private void LoadTitleScene()
   {
      DG.Tweening.DOTween.KillAll();
      SceneFader.Instance.FadeToScene("Title");
   }
}
