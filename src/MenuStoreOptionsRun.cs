/*
 * Shows the in-app purchase options of the store menu and runs their purchases. Awake looks up
 * three price labels by scene path, and Start finds the parent MenuSelector and draws the labels.
 * OptionRun sends each store option to the matching StoreManager purchase call. When that call
 * returns true, all labels are redrawn from the store's current purchased flags and prices.
 * DisplayCaption builds a tinted sprite caption under a given menu and keeps only one caption per
 * component.
 */
using UnityEngine;

using GlobalExtensions;
using HyperSentinel.Localization;
using static HSGlobals.GameGlobals;

public class MenuStoreOptionsRun : MonoBehaviour {

    #region Private Constants

    const float _IAPPrice_Survival = 1.99f;
    const float _IAPPrice_BossRun = 1.99f;
    const float _IAPPrice_RetroGraphics = 1.99f;

    #endregion
    #region Public Fields
    public float MenuCaptionScale = 2.5f;
    public Color MenuCaptionColour = ColourHelper.WhiteColour;
    #endregion

    #region Private Fields
    private TitleLoader m_titleLoader;
    private MenuSelector m_ParentMenu;
    private GameObject _currentCaption;

    private WrappedText _IAPText_Survival;
    private WrappedText _IAPText_BossRun;
    private WrappedText _IAPText_RetroGraphics;
    #endregion

    #region Private Methods
    void Awake()
    {
        GameObject title = GameObject.Find(GameObjectTags.HyperSentinelTitle);
        if (title != null) {
            m_titleLoader = title.GetComponent<TitleLoader>();
        }

        // Each price label is found by its path under its option object; a missing object leaves
        // that field null.
        GameObject iapTextObject_Survival = GameObject.Find("OptionIAP_Survival/PriceText");
        if (iapTextObject_Survival != null)
        {
            _IAPText_Survival = iapTextObject_Survival.GetComponent<WrappedText>();
        }

        GameObject iapTextObject_BossRun = GameObject.Find("OptionIAP_Boss/PriceText");
        if (iapTextObject_BossRun != null)
        {
            _IAPText_BossRun = iapTextObject_BossRun.GetComponent<WrappedText>();
        }

        GameObject iapTextObject_RetroGraphics = GameObject.Find("OptionIAP_RetroGraphics/PriceText");
        if (iapTextObject_RetroGraphics != null)
        {
            _IAPText_RetroGraphics = iapTextObject_RetroGraphics.GetComponent<WrappedText>();
        }

    }

	/// <summary>
	/// Unity runs Start after every Awake in the scene, so the label fields are already resolved
	/// before this first render.
	/// </summary>
	void Start() {
		m_ParentMenu = this.GetComponentInParent<MenuSelector>();
        RenderInAppPurchases();
	}

    #endregion

    #region Public Methods
    /// <summary>
    /// Only the three store option types are handled and anything else falls to the empty default;
    /// a label redraw happens only when the purchase call returns true.
    /// </summary>
    public void OptionRun(MenuOptionType optionType)
    {
        Debug.LogFormat("OptionRun");

        switch (optionType)
        {
            case MenuOptionType.IAP_Survival:
                Debug.LogFormat("GameGlobals.MenuOptionType.IAP_Survival");

                if (StoreManager.PurchaseSurvival())
                {
                    Debug.LogFormat("PurchaseSurvival");
                    RenderInAppPurchases();
                }

                break;

            case MenuOptionType.IAP_Boss:
                Debug.LogFormat("GameGlobals.MenuOptionType.IAP_Boss");

                if (StoreManager.PurchaseBossRun())
                    {
                    Debug.LogFormat("PurchaseBossRun");
                    RenderInAppPurchases();

                }
                break;

                case MenuOptionType.IAP_RetroGraphics:
                Debug.LogFormat("GameGlobals.MenuOptionType.IAP_RetroGraphics");

                if (StoreManager.PurchaseRetroGraphics())
                {
                    Debug.LogFormat("PruchaseRetoGraphics");
                    RenderInAppPurchases();
                }

                break;

            default:
                break;
        }
    }

    #endregion

    #region "Caption Methods"
    /// <summary>
    /// Displays a sprite text caption of the option heading.
    /// </summary>
	public void DisplayCaption(string caption, Transform parentMenu, float xPos, float yPos) {

        // Only one caption exists per component: the previous sprite is destroyed before a new one
        // is built from the string through Charset.
        if (_currentCaption != null) {
            Destroy(_currentCaption);
        }
		
        Rect charsRect;
        _currentCaption = Charset.Instance.GetStringAsSprite(caption, out charsRect, SortingLayers.HUDElement, GameLayers.HUD);

        //Move into position
        _currentCaption.transform.parent = parentMenu;
        // The scale is uniform on all three axes and z is fixed at 1 in the parent's local space;
        // the finished sprite is then tinted with MenuCaptionColour.
        _currentCaption.transform.localScale = new Vector3(this.MenuCaptionScale, this.MenuCaptionScale, this.MenuCaptionScale);
        _currentCaption.transform.localPosition = new Vector3(xPos, yPos, 1);

        // Colour
        Charset.ColourCharSetSprite(_currentCaption, this.MenuCaptionColour);

    }
    #endregion

    #region In App Purchase Render Support

    /// <summary>
    /// All three labels are redrawn from StoreManager's state, so one call after any single
    /// purchase brings every label up to date.
    /// </summary>
    public void RenderInAppPurchases()
    {
        RenderIAPText(_IAPText_Survival, StoreManager.IsSurvivalPurchased, StoreManager.PriceSurvival);
        RenderIAPText(_IAPText_BossRun, StoreManager.IsBossRunPurchased, StoreManager.PriceBossRun);
        RenderIAPText(_IAPText_RetroGraphics, StoreManager.IsRetroGraphicsPurchased, StoreManager.PriceRetroGraphics);
    }

    /// <summary>
    /// A purchased item shows "&gt; " followed by the localized "purchased" text passed through
    /// FirstCharToUpper. Otherwise the price is formatted with float.ToString, so a price of 1.99
    /// gives "&gt; 1.99". Render runs after the text is set so that the new string is drawn.
    /// </summary>
    private void RenderIAPText(WrappedText textObject, bool isPurchased, float iapPrice)
    {
        if (isPurchased)
        {
            textObject.Text = "> " + LocalizationManager.Instance.Value("purchased").FirstCharToUpper();
        }
        else
        {
            textObject.Text = string.Format("> {0}", iapPrice.ToString());
        }

        textObject.Render();
    }

    #endregion
}
