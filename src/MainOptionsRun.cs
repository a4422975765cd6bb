/*
 * Routes a chosen main-menu option to where it leads: four options fade the title caption to a
 * localized word and swap the parent MenuSelector to a named submenu, two fade to another scene,
 * one switches profile and one opens a web page. Awake caches the title's TitleLoader. Start then
 * finds the parent MenuSelector and lays out the option buttons. OptionRun uses m_ParentMenu for
 * the submenu cases, and that field is set only in Start. The layout hides the Mixer option, and
 * also DLC when the store is off. It stacks Leaderboards, Settings, Help and DLC downward in
 * 20-unit steps.
 */
using UnityEngine;

public class MainOptionsRun : MonoBehaviour {

	TitleLoader m_titleLoader;
	MenuSelector m_ParentMenu;

	/// <summary>
	/// The caption fade only runs when a TitleLoader was found in Awake, but the menu swap in the
	/// same case runs either way.
	/// </summary>
	public void OptionRun(HSGlobals.GameGlobals.MenuOptionType optionType)
	{
		switch (optionType)
		{
			case HSGlobals.GameGlobals.MenuOptionType.Play:
				if (m_titleLoader != null)
				{
					// The localized word is padded with one space on each side before it is shown
					// as the caption.
					m_titleLoader.FadeToCaption(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value("missions") + " ");
				}
				m_ParentMenu.SwapMenuTo("MenuMissionSelect", true);
				break;

			case HSGlobals.GameGlobals.MenuOptionType.Mixer:
				if (m_titleLoader != null)
				{
					m_titleLoader.FadeToCaption(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value("mixer") + " ");
				}
				m_ParentMenu.SwapMenuTo("MenuMixer", true);
				break;

			case HSGlobals.GameGlobals.MenuOptionType.Options:
				if (m_titleLoader != null)
				{
					m_titleLoader.FadeToCaption(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value("options") + " ");
				}
				m_ParentMenu.SwapMenuTo("MenuSettings", true);
				break;

			case HSGlobals.GameGlobals.MenuOptionType.Tutorial:
				SceneFader.Instance.FadeToScene("Help", false);
				break;
				
			case HSGlobals.GameGlobals.MenuOptionType.Profile:
				ChangeProfile();
				break;
				
			case HSGlobals.GameGlobals.MenuOptionType.Leaderboards:
				SceneFader.Instance.FadeToScene("Leaderboard", false);
				break;
				
			case HSGlobals.GameGlobals.MenuOptionType.Kickstarter:
				OpenKickstarterWeb();
				break;

			case HSGlobals.GameGlobals.MenuOptionType.DLC:
				if (m_titleLoader != null)
				{
					m_titleLoader.FadeToCaption(" " + HyperSentinel.Localization.LocalizationManager.Instance.Value("Store") + " ");
				}
				m_ParentMenu.SwapMenuTo("MenuStore", true);
				break;

		}
	}

	void Awake()
	{		
		// The title object is looked up by name, so when it is absent m_titleLoader stays null and
		// captions are skipped.
		GameObject ht = GameObject.Find(HSGlobals.GameGlobals.GameObjectTags.HyperSentinelTitle);
		if (ht != null)
		{
			m_titleLoader = ht.GetComponent<TitleLoader>();  
		}
	}

	// Use this for initialization
	void Start () {
	
		m_ParentMenu = GetComponentInParent<MenuSelector>();

		ConfigureButtonVisbility();
	}


	void OpenKickstarterWeb()
	{


		// Any exception from opening the page is caught and dropped, so the menu carries on.
		try
		{
			Application.OpenURL("http://www.arcade-shooter.example");
		}
		catch
		{
		}
		
	}
	
	void ChangeProfile()
	{
		InitialEngagementPrompt.SwitchProfile(); 
	}

	void ConfigureButtonVisbility()
	{
	
		Transform optionMixer = transform.Find("OptionMixer");
		Transform optionPlay = transform.Find("OptionPlay");
		Transform optionLeaderboards = transform.Find("OptionLeaderboards");
		Transform optionOptions = transform.Find("OptionSettings");
		Transform optionTutorial = transform.Find("OptionHelp");
		Transform optionDLC = transform.Find("OptionDLC");
		
		// From y 0, each step goes 20 lower: Mixer stays at 0, Leaderboards goes to -20, Settings
		// to -40 and Help to -60.
		float yPosSpacing = 20.0f;
		float yPos = 0.0f;

		// Mixer
		OptionHide(optionMixer);
		OptionMoveToYPos(optionMixer, yPos);
		// Leaderboards
		OptionMoveToYPos(optionLeaderboards, yPos -= yPosSpacing);
		// Options
		OptionMoveToYPos(optionOptions, yPos -= yPosSpacing);
		// Tutorial
		OptionMoveToYPos(optionTutorial, yPos -= yPosSpacing);

		// get DLC off the screen if no store
		if (StoreManager.IsStoreEnabled == false) {
			OptionHide(optionDLC);
		}
		// DLC is placed relative to Help's actual local y, so with Help at -60 it goes to -80.
		// This happens even when DLC has just been hidden.
		yPos = optionTutorial.transform.localPosition.y;
		// DLC
		OptionMoveToYPos(optionDLC, yPos -= yPosSpacing);
	}
	
	void OptionHide(Transform option)
	{
		if (option == null) return;
		
		option.gameObject.SetActive(false);
	}
	
	void OptionMoveToYPos(Transform option, float yPos)
	{
		if (option == null) return;
		option.transform.localPosition = new Vector3(option.transform.localPosition.x, yPos, option.transform.localPosition.z);
	}
}
