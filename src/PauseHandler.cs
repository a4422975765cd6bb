/*
 * Drives the pause screen. Start builds the mission panel and moves every MenuSelector found in
 * the scene off screen. Run then records the pause time, darkens the scene with the HUD curtain,
 * shows the localized caption and selects the Pause menu. GameUnPause removes the caption, hides
 * the curtain and tells the GameplayManager to resume. IsUnPauseAllowed lets callers refuse an
 * unpause during game over or right after Run. The curtain, GameplayManager, menu parent and
 * mission panel are looked up in Awake, so they exist before Start and Run use them.
 */
using UnityEngine;
using HSGlobals;
using System.Collections.Generic;
using HyperSentinel.Localization;

public class PauseHandler : MonoBehaviour
{
    public float MenuCaptionYPos = 125f;
    public float MenuCaptionScale = 2.5f;
    public Color MenuCaptionColour = ColourHelper.WhiteColour;
    public GameObject _PauseImagePrefab;

    /// <summary>
    /// Extra distance past the left edge of the scene camera bounds, used when parking menus off
    /// screen.
    /// </summary>
    private const float Menu_OffSceen_X = -1000f;
    private HUDCurtainHandler _curtain;
    private GameplayManager _gameplayManager;
    private GameObject _parentMenu;
    private GameObject _pauseImage;
    private GameObject _currentCaption;
 	 private MissionPanel m_missionPanel;
 	 private CurtainRender _curtainRender;
    private List<MenuSelector> _menus = new List<MenuSelector>();
    private float _PauseStartTime;

    public bool IsUnPauseAllowed
    {
        get
        {
            if (_gameplayManager.CurrentState == GameplayManager.GameplayState.GameOver)
            {
            	return false;
            }
            
            // Not enough time has passed from pause start.
            if (Time.unscaledTime - _PauseStartTime > 0.25f)
            {
                return true;
            }

            return false;
        }
    }

    public void SelectMenu(GameGlobals.MenuType newMenu)
    {
        // Every menu of the matching type is selected; other menus are not deselected here.
        foreach (MenuSelector menu in _menus)
        {
            if (menu.MenuType == newMenu)
            {
                menu.SelectToView();
            }
        }
    }

    public void Run()
    {
			_curtainRender.HideFabric();
        // Must be set here, because IsUnPauseAllowed measures the 0.25 s delay from this value.
        _PauseStartTime = Time.unscaledTime;
        FadeScene();

      	DisplayCaption(" " + LocalizationManager.Instance.Value("gamepaused") + " ");
		  SelectMenu(GameGlobals.MenuType.Pause);
    }

    private void Awake()
    {
        // Curtain reference.
        _curtain = gameObject.GetComponentInChildren<HUDCurtainHandler>();

        // Get a reference to the Game controller.
        GameObject gamePlayControllerObject = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gamePlayControllerObject != null)
        {
            _gameplayManager = gamePlayControllerObject.GetComponent <GameplayManager>();
        }

        // Get a reference to the menu parent object.
        GameObject menuParentObject = GameObject.Find("PauseMenu");
        if (menuParentObject != null)
        {
            _parentMenu = menuParentObject.gameObject;
        }
        
        GameObject curtainContainer = GameObject.FindGameObjectWithTag (GameGlobals.GameObjectTags.Curtains);
        if (curtainContainer != null) 
        {
        	_curtainRender = curtainContainer.GetComponentInChildren<CurtainRender>();
      	}
    		
    	m_missionPanel = GetComponentInChildren<MissionPanel>();      	 		
    }

    private void Start()
    {
        RenderMissionInfoDisplay();
        BuildOptionMenus();
    }

	public void RenderMissionInfoDisplay()
	{
		if(m_missionPanel == null)
		{
			return;
		}

		m_missionPanel.BuildPanel();
	}
    private void FadeScene()
    {
        if (_curtain == null)
        {
            return;
        }

        // An alpha of 235 out of 255 (about 0.92) with a duration of 0 sets the opacity at once
        // instead of tweening.
        _curtain.ShowCurtain(235, 0);
    }

    private void UnFadeScene()
    {
        if (_curtain == null)
        {
            return;
        }

        _curtain.HideCurtain();
    }

    private void BuildOptionMenus()
    {
        // Move all menu's offscreen.
        float offScreenXPos = -(CameraHelper.SceneCameraBounds.size.x * .5f) + Menu_OffSceen_X;
        
        // FindObjectsOfType returns only active objects, so inactive menus are not moved and
        // cannot later be selected through SelectMenu.
        MenuSelector[] tempMenus = FindObjectsOfType<MenuSelector>();
        if (tempMenus != null)
        {
           _menus =new List<MenuSelector>(tempMenus);
        }
        foreach (MenuSelector menu in _menus)
        {
            Vector3 existingPosition = menu.transform.position;
            menu.transform.position = new Vector3(offScreenXPos, existingPosition.y, existingPosition.z);
        }
    }

    public void DisplayCaption(string caption)
    {
        // Only one caption exists at a time, and a new caption replaces the last one.
        if (_currentCaption != null)
        {
            Destroy(_currentCaption);
        }

        Rect logoRect;
        float xPos = 0;
        float yPos = 0;
        _currentCaption = Charset.Instance.GetStringAsSprite(caption, out logoRect, GameGlobals.SortingLayers.HUDElement, HSGlobals.GameGlobals.GameLayers.HUD);
        _currentCaption.transform.parent = _parentMenu.transform;
        _currentCaption.transform.localScale = new Vector3(MenuCaptionScale, MenuCaptionScale, MenuCaptionScale);

		// No need to be centered if the alignment is center.
		xPos = 0;
        yPos = MenuCaptionYPos;
        _currentCaption.transform.localPosition = new Vector3(xPos, yPos, 1f); 

        Charset.ColourCharSetSprite(_currentCaption, MenuCaptionColour);
    }

    private void ShowPauseImage()
    {
        if (_PauseImagePrefab == null)
        {
            return;
        }

        _pauseImage = Instantiate(_PauseImagePrefab);
        _pauseImage.transform.parent = transform;
        _pauseImage.transform.localScale = new Vector3(3.5f, 3.5f, 3.5f);
        _pauseImage.transform.localPosition= new Vector3 (0f, 10f, 1f);
    }

    public void GameUnPause()
    {
        if (_currentCaption != null)
        {
            Destroy(_currentCaption);
        }
        UnFadeScene();

        _gameplayManager.GamePause(false);
    }
}
