/*
 * Runs one menu made of child option objects and keeps track of a single selected option type.
 * Pointer input and directional input change the selection through SelectOption, which deselects
 * and selects the matching OptionRender components. Actions are passed on as SendMessage calls
 * (OptionLeft, OptionRun, OptionBack and others) to the other components on this GameObject, with
 * no receiver required. Menus hand over to each other through SwapMenuTo: this menu slides off to
 * the left with DOTween, and the target menu slides in to its XPosition. Back navigation saves
 * player settings and picks its destination from BackToMenuType.
 */
using UnityEngine;

using DG.Tweening;
using HSGlobals;

using HyperSentinel.Localization;


public class MenuSelector : MonoBehaviour {

	public enum ActionFromType {
		NotTouch,
		TouchOrMouse
	};
	/// <summary>
	/// Written by PerformActionSelect, so option handlers can tell whether the last run came from
	/// the pointer.
	/// </summary>
	public ActionFromType lastActionFromType { get; set; }

	public GameGlobals.MenuType MenuType;
	public GameGlobals.MenuType BackToMenuType;
	public GameGlobals.MenuOptionType InitialOption;
	public float XPosition;
	public float YPosition;
	public bool IsSelected;
	public Camera MenuCamera;

	/// <summary>
	/// SelectOption is the only place that writes this. The value None means nothing is selected,
	/// and the focus, defocus, select and unpause actions then do nothing.
	/// </summary>
	private GameGlobals.MenuOptionType m_SelectedOption;
	private ImagePrompt[] m_Prompts;




	/// <summary>
	/// An extra push past the left half-width of the camera, so the menu ends up completely off
	/// screen.
	/// </summary>
	private readonly float Menu_OffSceen_X = -1000.0f;
	public float MenuSlideSpeed = 0.35f;


	/// <summary>
	/// Searches the children again on every read. Returns null when the selected option has no
	/// matching child.
	/// </summary>
	public OptionAction CurrentOptionAction
	{
		get
		{
			OptionAction optionAction = null;

			GameObject optionObject = FindOption (m_SelectedOption);
			if (optionObject != null) {

				optionAction = optionObject.GetComponent<OptionAction> ();
			}
			
			return optionAction;
		}
	}


	/// <summary>
	/// GetComponentsInChildren without includeInactive returns only active components, so an option
	/// on an inactive object counts as missing. PerformActionDown and PerformActionUp rely on this
	/// to fall back to their alternate options. The first match wins.
	/// </summary>
	public GameObject FindOption(GameGlobals.MenuOptionType optionType) {
		GameObject foundOption = null;
		OptionAction[] optionList = GetComponentsInChildren<OptionAction> ();
		if (optionList != null) {
			foreach (OptionAction option in optionList) {
				if (option.OptionType == optionType) {
					foundOption = option.gameObject;
					break;
				}
			}
		}

		return foundOption;

	}

	/// <summary>
	/// Moving the pointer selects whichever option's bounding box is under it. A select event then
	/// either works an arrow or back control (found by tag) or runs the option that was hit.
	/// </summary>
	public void HandlePointerEvent(Vector3 screenPoint, bool bSelectEvent, bool mouseMoved) {

		// When no menu camera is set, Camera.main is used instead.
		Camera cam = MenuCamera;
		if (cam == null) {
			if (cam == null) {
				cam = Camera.main;
			}
		}

		Vector3 worldPoint =  cam.ScreenToWorldPoint (screenPoint);
		// These lines draw a red cross, 10 units per arm, at the hit point in the Scene view so
		// the pointer position can be checked.
		Debug.DrawLine (worldPoint, worldPoint + new Vector3 (+10, 0, 0), Color.red);
		Debug.DrawLine (worldPoint, worldPoint + new Vector3 (-10, 0, 0), Color.red);
		Debug.DrawLine (worldPoint, worldPoint + new Vector3 (0, 10, 0), Color.red);
		Debug.DrawLine (worldPoint, worldPoint + new Vector3 (0, -10, 0), Color.red);

		OptionBoundingBox[] optionBoundingBoxes = GetComponentsInChildren<OptionBoundingBox>();

		bool bTestHasHit = false;
		foreach (OptionBoundingBox optionBoundingBox in optionBoundingBoxes) {
			
			if (optionBoundingBox.Test(worldPoint)) {

				OptionAction optionAction = optionBoundingBox.gameObject.GetComponent<OptionAction>();
				
				bTestHasHit = true;

				// The option is only selected again when the hit changes the selection, which
				// stops a stream of OptionFocus messages while the pointer hovers.
				if (m_SelectedOption != optionAction.OptionType) {

					SelectOption(optionAction.OptionType);

				} 

				// The first bounding box hit wins, even when boxes overlap.
				break;


			}
		}

		if (bSelectEvent) {

			
			// This tag check casts from Input.mousePosition, not from screenPoint. A zero
			// direction makes it a test of a single point.
			RaycastHit2D hitInfo = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);		
			bool bAllow = true;
			if (hitInfo.collider != null) 
			{		
				if( hitInfo.collider.gameObject.tag == "OptionDec")
				{	
					PerformActionLeft();
					bAllow = false;
					Debug.Log("OptionDec");
				}
				else if( hitInfo.collider.gameObject.tag == "OptionInc" )
				{
					PerformActionRight();
					bAllow = false;
					Debug.Log("OptionInc");
				}
				
				else if( hitInfo.collider.gameObject.tag == "OptionBack" )
				{
					bAllow = false;
					PerformActionBack();
					Debug.Log("OptionBack");
				}
				Debug.Log ("Target Position: " + hitInfo.collider.gameObject.tag);
			}
			// The option runs only when a box was hit and no arrow or back control took the click.
			if (bAllow && bTestHasHit) {
		
				PerformActionSelect(ActionFromType.TouchOrMouse);
			}
		}


	}

	/// <summary>
	/// Example: a camera 200 units wide gives -100 + -1000 = -1100. This is a world X position,
	/// while SelectToView works with local X.
	/// </summary>
	public void RemoveFromView(bool useAnimation = true) {

		float outOfView = -(CameraHelper.SceneCameraBounds.size.x * 0.5f)  + (Menu_OffSceen_X);


		if (useAnimation) {
			// SetUpdate(true) makes the tween ignore Time.timeScale, so the slide still plays
			// while the game is paused.
			transform.DOMoveX(outOfView, MenuSlideSpeed).SetEase(Ease.InCirc, 0.5f, 0.5f).SetUpdate(true);
		} else { 
			transform.position = new Vector3(outOfView, transform.position.y);
		}
		IsSelected = false;

	}

	public void SelectToView(bool useAnimation = true) {

		// Each time the menu comes into view, the selection is reset to InitialOption.
		SelectOption(InitialOption);

		// Prompts stay hidden during the slide and are snapped into place and shown once the menu
		// is in position.
		HidePrompts ();

		if (transform.localPosition.x != XPosition) {

			if (useAnimation) {
				transform.DOLocalMoveX (XPosition, MenuSlideSpeed)
					.SetEase (Ease.OutCirc)
					.SetUpdate (true)
					.OnComplete (() => {
						// IsSelected only turns true after the slide has finished.
						IsSelected = true;
						SnapPrompts ();
					});

			} else {
				transform.localPosition = new Vector3(XPosition, transform.localPosition.y);
				IsSelected = true;
				SnapPrompts();
			}
		} else {
			IsSelected = true;
			SnapPrompts();
		}
		
		
	}

	private void HidePrompts() {

		if (m_Prompts == null) {
			return;
		}

		foreach (ImagePrompt prompt in m_Prompts) {

			prompt.Hide();
		}
	}

	private void SnapPrompts() {
		if (m_Prompts == null) {
			return;
		}
		
		foreach (ImagePrompt prompt in m_Prompts) {
			prompt.SnapToPosition();
			prompt.Show();
		}		

	}

	/// <summary>
	/// Returns true when a left neighbour was selected. OptionLeft is still sent with the current
	/// selection even when there is no neighbour, so handlers can change a value in place.
	/// </summary>
	public bool PerformActionLeft() {
		bool bHasLoop = false;
		OptionAction optionAction = CurrentOptionAction;
		if ((optionAction != null) && (optionAction.LeftOption != GameGlobals.MenuOptionType.None)) {

			SelectOption(optionAction.LeftOption);
			bHasLoop = true;
		}

		if (m_SelectedOption != GameGlobals.MenuOptionType.None) {
			SendMessage("OptionLeft",m_SelectedOption,SendMessageOptions.DontRequireReceiver);
		}

		return bHasLoop;
	}
	
	public bool PerformActionRight() {
		bool bHasLoop = false;
		OptionAction optionAction = CurrentOptionAction;
		if ((optionAction != null) && (optionAction.RightOption != GameGlobals.MenuOptionType.None)) {
			SelectOption(optionAction.RightOption);
			bHasLoop = true;
		}
		
		if (m_SelectedOption != GameGlobals.MenuOptionType.None) {
			SendMessage("OptionRight",m_SelectedOption,SendMessageOptions.DontRequireReceiver);
		}

		return bHasLoop;

	}

	/// <summary>
	/// If NextOption is not found among the active children, AltNextOption is selected without
	/// being looked up. If that is also missing, no option is drawn as selected, but
	/// m_SelectedOption still takes that value.
	/// </summary>
	public bool PerformActionDown() {
		bool bHasLoop = false;
		OptionAction optionAction = CurrentOptionAction;
		if ((optionAction != null) && (optionAction.NextOption != GameGlobals.MenuOptionType.None)) {
			if (FindOption(optionAction.NextOption) != null) {
				SelectOption(optionAction.NextOption);

			} else {
				SelectOption(optionAction.AltNextOption);
			}
			bHasLoop = true;
		}

		return bHasLoop;
		
	}
	
	public bool PerformActionUp() {
		bool bHasLoop = false;
		OptionAction optionAction = CurrentOptionAction;
		if ((optionAction != null) && (optionAction.PreviousOption != GameGlobals.MenuOptionType.None)) {
			if (FindOption(optionAction.PreviousOption) != null) {
				SelectOption(optionAction.PreviousOption);
			} else {
				SelectOption(optionAction.AltPreviousOption);
			}
			bHasLoop = true;
		}
		
		return bHasLoop;
		
	}

	public void PerformActionTriggerLeft()
	{
		SendMessage("OptionTriggerLeft",SendMessageOptions.DontRequireReceiver);
	}
	
	public void PerformActionTriggerRight()
	{
		SendMessage("OptionTriggerRight",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Each OptionAction child is expected to carry an OptionRender. After the swap, focus moves to
	/// the new option.
	/// </summary>
	public void SelectOption(GameGlobals.MenuOptionType selectOption) {

		GameObject unselectObject = FindOption(m_SelectedOption);
		if (unselectObject != null) {
			OptionRender unselectOptionRender = unselectObject.GetComponent<OptionRender>();
			unselectOptionRender.DeSelect();
		}

		GameObject selectObject = FindOption(selectOption);
		if (selectObject != null) {
			OptionRender selectOptionRender = selectObject.GetComponent<OptionRender>();
			selectOptionRender.Select();
		}

		m_SelectedOption = selectOption;

		PerformActionFocus ();
	}

	/// <summary>
	/// Defocus runs before the menu changes, while the old option is still selected. The four
	/// title-screen targets save player settings first. The two pause targets swap without a slide.
	/// </summary>
	public void PerformActionBack()
	{
		PerformActionDefocus ();

		GameObject titleObj = GameObject.Find (GameGlobals.GameObjectTags.HyperSentinelTitle);
		switch (BackToMenuType) {
		case GameGlobals.MenuType.Profile:
			PlayerSettingManager.Instance.Save (GameGlobals.PlayerNumber);
			ChangeProfile ();
			break;
		case GameGlobals.MenuType.Main:
			PlayerSettingManager.Instance.Save (GameGlobals.PlayerNumber);
			if (titleObj != null) {
				titleObj.GetComponent<TitleLoader>().FadeToLogo();
			}
			SwapMenuTo("MenuMain");
			break;
		case GameGlobals.MenuType.MissionSelect:
			PlayerSettingManager.Instance.Save (GameGlobals.PlayerNumber);
			if (titleObj != null) {
				titleObj.GetComponent<TitleLoader>().FadeToCaption(" " + LocalizationManager.Instance.Value("missions") + " ");
			}
			SwapMenuTo("MenuMissionSelect");
			break;
		case GameGlobals.MenuType.Settings:
			PlayerSettingManager.Instance.Save (GameGlobals.PlayerNumber);
			if (titleObj != null) {
				titleObj.GetComponent<TitleLoader>().FadeToCaption(" " + LocalizationManager.Instance.Value("options") + " ");
			}
			SwapMenuTo("MenuSettings");
			break;
		case GameGlobals.MenuType.PauseSettings:
			// The menu is found by name only to make sure it exists, and its name is then passed
			// on to SwapMenuTo.
			GameObject pauseSettingsObj = GameObject.Find("MenuSettings");
			if (pauseSettingsObj != null) {
				SwapMenuTo(pauseSettingsObj.name,false);
			}
			break;
		case GameGlobals.MenuType.Pause:
			GameObject pauseMainObj = GameObject.Find("PauseMenu");
			if (pauseMainObj != null) {
				SwapMenuTo(pauseMainObj.name,false);
			}
			break;
		
		}

		// OptionBack is sent after the swap has already started.
		SendMessage("OptionBack",SendMessageOptions.DontRequireReceiver);
	}

	public void PerformActionUnPause()
	{
		if (m_SelectedOption == GameGlobals.MenuOptionType.None) {
			return;
		}
		UnPauseGameplayScene();
	}

	public void PerformActionFocus()
	{
		if (m_SelectedOption == GameGlobals.MenuOptionType.None) {
			return;
		}
		SendMessage("OptionFocus",m_SelectedOption,SendMessageOptions.DontRequireReceiver);
	}

	public void PerformActionDefocus()
	{
		if (m_SelectedOption == GameGlobals.MenuOptionType.None) {
			return;
		}
		SendMessage("OptionDefocus",m_SelectedOption,SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// The source is recorded before the None check, so it updates even when nothing runs.
	/// </summary>
	public void PerformActionSelect(ActionFromType actionFromType = ActionFromType.NotTouch)
	{
		lastActionFromType = actionFromType;
		if (m_SelectedOption == GameGlobals.MenuOptionType.None) {
			return;
		}

		SendMessage("OptionRun",m_SelectedOption,SendMessageOptions.DontRequireReceiver);

	}

	/// <summary>
	/// If menuName is not found, nothing happens. With animation, the sequence starts this menu
	/// sliding out, waits MenuSlideSpeed (the length of that slide) and then brings the target in.
	/// InitialiseSwappedInMenu runs straight away, before the target arrives.
	/// </summary>
	public void SwapMenuTo(string menuName, bool useSlideInAnimation = true)
	{
		GameObject menuObj = GameObject.Find(menuName);
		if (menuObj != null) {
			
			MenuSelector selector = menuObj.GetComponent<MenuSelector> ();

			if (useSlideInAnimation) {
				Sequence slide = DOTween.Sequence ();

				slide.AppendCallback (() => {
					RemoveFromView (true);
				});

				slide.AppendInterval(MenuSlideSpeed)
					.OnComplete (() => {
					selector.SelectToView (true);
				});

				slide.SetUpdate (true);

				
			} else {
				RemoveFromView (false);
				selector.SelectToView (false);
			}

			InitialiseSwappedInMenu(selector.MenuType);


		}
	}

	private void InitialiseSwappedInMenu(GameGlobals.MenuType menuType) {
		switch (menuType) {
			case GameGlobals.MenuType.MissionSelect:
				GameObject missionSelectObj = GameObject.Find("MenuMissionSelect");
				if (missionSelectObj != null) {
					MissionSelectOptionsRun missionRunEvents = missionSelectObj.GetComponent<MissionSelectOptionsRun>();
					missionRunEvents.RenderMissionInfoDisplay();
					missionRunEvents.RenderPlayOption();
				}
			break;
			case GameGlobals.MenuType.MedalInfo:

				// MedalInfoCurrentLevel is copied from CurrentLevel first, so the medal display
				// opens on the level currently chosen.
				PlayerSettingManager.Instance.Player( GameGlobals.PlayerNumber).MedalInfoCurrentLevel =  PlayerSettingManager.Instance.Player( GameGlobals.PlayerNumber).CurrentLevel;
				GameObject medalInfoObj = GameObject.Find("MenuMedalInfo");
				if (medalInfoObj != null) {
					MedalInfoOptionsRun medalInfoRunEvents = medalInfoObj.GetComponent<MedalInfoOptionsRun>();
					medalInfoRunEvents.RenderLevelText();
					medalInfoRunEvents.RenderMedalText(0, Color.yellow);
					medalInfoRunEvents.RenderMedalDescription(1);
				}

				break;
		}

	}

	private void ChangeProfile() {
		
	}
	
	/// <summary>
	/// Does nothing without a PauseHandler in a parent, or while unpausing is not allowed.
	/// Otherwise it reapplies the scene camera's graphics mode, hides the menu at once and resumes
	/// play.
	/// </summary>
	public void UnPauseGameplayScene()
	{
		PauseHandler pauseHandler = GetComponentInParent<PauseHandler> ();
		if (pauseHandler == null) {
			return;
		}

		if (pauseHandler.IsUnPauseAllowed == false) {
			return;
		}


		Camera cam = CameraHelper.GetSceneCamera ();
		if (cam != null) {
			GraphicsOption option = cam.GetComponent<GraphicsOption> ();
			option.RefreshGraphicsMode ();
		}

		RemoveFromView (false);
		pauseHandler.GameUnPause ();
	}

	void Awake() {
		// Prompts are cached once here. Inactive prompts and prompts added later are left out.
		m_Prompts = GetComponentsInChildren<ImagePrompt> ();
	}

	void Start () {
		lastActionFromType = ActionFromType.NotTouch;
		// If the camera is still null after this, HandlePointerEvent falls back to Camera.main.
		if (MenuCamera == null) {
			GameObject specifiedCameraObj = GameObject.Find ("HUD Camera");
			if (specifiedCameraObj) {
				MenuCamera = specifiedCameraObj.GetComponent<Camera>();
			}
		}
	}

}
