/*
 * Places and fills a side panel with top-five and stats text for either the enemy or the ally
 * side. Awake finds the HUD camera and gameplay manager by tag and the panel texts by child path.
 * Start deactivates the object when the gameplay manager reports Mixer off. Otherwise it docks the
 * panel against the camera's left or right edge, sets localized captions, clears both lists and
 * leaves the panel hidden. Callers then push text through SetPanelTextTop5 and SetPanelTextStats
 * and toggle visibility with Show and Hide.
 */
using Microsoft.Mixer;
using GlobalExtensions;
using UnityEngine;
using UnityEngine.UI;

public class MixerSidebar : MonoBehaviour {

	public enum SidebarTypes { Enemy, Ally }

	public enum SidebarDockPosition { Left, Right }

	public SidebarTypes SidebarType;

	public SidebarDockPosition DockPosition;

	/// <summary>
	/// Gap left between the camera's edge and the panel when docking.
	/// </summary>
	public float SafeAreaPaddingX = 40;

	private GameplayManager _gameplayManager;

	private Camera _HUDCamera;

	private GameObject _sidebarPanel;

	private Text _textTop5Caption;

	private Text _textStatsCaption;

	private Text _textTop5;

	private Text _textStats;


	void Awake()
	{
		GameObject _uiOverlay = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.HUD);

		if (_uiOverlay != null)
		{
			_HUDCamera = _uiOverlay.GetComponent<Camera>();
		}

		GameObject _controlManager = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);

		if (_controlManager != null)
		{
			_gameplayManager = _controlManager.GetComponent<GameplayManager>();
		}

		Transform _sidebarPanelTransform = transform.Find("SidebarPanel");

		if (_sidebarPanelTransform != null)
		{
			_sidebarPanel = _sidebarPanelTransform.gameObject;
		}

		_textTop5Caption = GetPanelTextElement("SidebarPanel/Top5");

		_textStatsCaption = GetPanelTextElement("SidebarPanel/Stats");

		_textTop5 = GetPanelTextElement("SidebarPanel/Top5/ValueList");

		_textStats = GetPanelTextElement("SidebarPanel/Stats/ValueList");

	}

	/// <summary>
	/// Returns null when the path has no child. Each setter checks for null and does nothing in
	/// that case, so a missing element is skipped instead of throwing.
	/// </summary>
	private Text GetPanelTextElement(string namePath)
	{
		Transform _panelTransform = transform.Find(namePath);

		if (_panelTransform == null)
		{
			return null;
		}
		else
		{
			return _panelTransform.GetComponent<Text>();
		}
	}

	// Use this for initialization
	void Start () {
		// Must run before the docking and caption steps, since a disabled sidebar needs neither.
		if (!_gameplayManager.IsMixerOn)
		{
			gameObject.SetActive(false);

			return;
		}

		BuildSidebar();

		SetPanelTextTop5Caption();

		SetPanelTextStatsCaption();

		SetPanelTextTop5(string.Empty);

		SetPanelTextStats(string.Empty);
	}

	public void SetPanelTextTop5Caption()
	{
		if (_textTop5Caption == null)
		{
			return;
		}

		string _text = string.Empty;

		// Ally sidebars read the defender keys and enemy sidebars read the attacker keys.
		if (SidebarType == SidebarTypes.Ally)
		{
			_text = HyperSentinel.Localization.LocalizationManager.Instance.Value("defenders-top5").FirstCharToUpper();
		}
		else
		{
			_text = HyperSentinel.Localization.LocalizationManager.Instance.Value("attackers-top5").FirstCharToUpper();
		}

		_textTop5Caption.text = _text;
	}

	public void SetPanelTextStatsCaption()
	{
		if (_textStatsCaption == null)
		{
			return;
		}

		string _text = string.Empty;

		if (SidebarType == SidebarTypes.Ally)
		{
			_text = HyperSentinel.Localization.LocalizationManager.Instance.Value("defender-stats").FirstCharToUpper();
		}
		else
		{
			_text = HyperSentinel.Localization.LocalizationManager.Instance.Value("attacker-stats").FirstCharToUpper();
		}

		_textStatsCaption.text = _text;
	}

	public void SetPanelTextTop5(string valueList)
	{
		if (_textTop5 == null)
		{
			return;
		}

		_textTop5.text = valueList;
	}

	public void SetPanelTextStats(string valueList)
	{
		if (_textStats == null)
		{
			return;
		}

		_textStats.text = valueList;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	void BuildSidebar()
	{
		if(_sidebarPanel == null)
		{
			Debug.Log("Unable to find SidebarPanel object");

			return;
		}

		Bounds _HUDCameraBounds = _HUDCamera.OrthographicBounds();

		Transform _panelBackgroundElementT = _sidebarPanel.transform.Find("Background");

		RectTransform _panelBackgroundElementRT = new RectTransform();

		if(_panelBackgroundElementT != null)
		{
			_panelBackgroundElementRT = _panelBackgroundElementT.GetComponent<RectTransform>();
		}

		float _positionX = 0F;

		// extents x is half the width of the HUDcamera

		switch (DockPosition)
		{
			case SidebarDockPosition.Left:

				// Left dock moves padding inward from the left edge: with extents.x of 960 and
				// padding of 40, x = -920.
				_positionX = -_HUDCameraBounds.extents.x + SafeAreaPaddingX;

				break;

			case SidebarDockPosition.Right:

				// Right dock also subtracts the background's sizeDelta width, so a width of 300
				// gives 960 - (300 + 40) = 620.
				_positionX = _HUDCameraBounds.extents.x - (_panelBackgroundElementRT.sizeDelta.x + SafeAreaPaddingX);

				break;
		}

		// Place object

		transform.localPosition = new Vector3(_positionX, transform.localPosition.y, transform.localPosition.z);

		// Leaves the sidebar inactive after placement, so it appears only after Show is called.
		Hide();
	}

}
