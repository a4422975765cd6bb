/*
 * Draws one menu option as an optional image plus a localized text sprite under this object, and
 * animates it while it is the highlighted option. Start builds both sprites and decides whether
 * the text is greyed out. Select starts a looping scale pulse and whitens the text, while DeSelect
 * kills the animation and restores colour, scale and position. A disabled option draws its text in
 * grey whatever colour is requested.
 */
using DG.Tweening;
using HyperSentinel.Localization;
using UnityEngine;
using GlobalExtensions;
using GameGlobals = HSGlobals.GameGlobals;

public class OptionRender : MonoBehaviour {
    public string OptionText;
    public Texture2D OptionImage;
    public GameGlobals.GameLayers RenderLayer;
    public int OrderInLayer;
    public bool SupressForAndroid;
    public bool SupressForPCMAC;

    public bool SupressForSwitch;
    public Color OptionTextColour = ColourHelper.CyanColour;

    public float ImageOffset = -20f;
    public Vector3 ImageScale = new Vector3(1f, 1f, 1f);

    /// <summary>
    /// Read in Start to check whether this is the mission-play option, so an OptionAction must sit
    /// on the same GameObject.
    /// </summary>
    private OptionAction _OptionAction;
    private GameObject _OptionImageSprite;
    private GameObject _OptionTextSprite;
    /// <summary>
    /// Holds the most recently started looping sequence so that DeSelect can kill it.
    /// </summary>
    private Sequence _OptionAnimSequence;
    /// <summary>
    /// Position recorded when the image is created, so DeSelect can undo any offset left by an
    /// animation.
    /// </summary>
    private Vector3 _OptionImageDefaultLocalPosition;
    private bool _OptionIsDisabled;

    public void Select() {
        ScaleOptionImage();
        ColourOptionText(ColourHelper.WhiteColour);
    }

    /// <summary>
    /// Loops forever: a 2-unit rise over 0.2 s, then a linear fall over 0.15 s. SetUpdate(true)
    /// runs it on unscaled time, so it keeps moving while the game is paused.
    /// </summary>
    void BounceOptionImage() {
        if (_OptionImageSprite != null) {
            Transform t = _OptionImageSprite.transform;
            _OptionAnimSequence = DOTween.Sequence();
            _OptionAnimSequence.Append(t.DOBlendableLocalMoveBy(new Vector3(0f, 2f), 0.2f, false));
            _OptionAnimSequence.Append(t.DOBlendableLocalMoveBy(new Vector3(0f, -2f), 0.15f, false).SetEase(Ease.Linear));
            _OptionAnimSequence.SetLoops(-1);
            _OptionAnimSequence.SetUpdate(true);
        }
    }

    /// <summary>
    /// Pulses between ImageScale and 15% larger, taking 0.2 s each way. With ImageScale 1, the
    /// image grows to 1.15 and back endlessly, on unscaled time.
    /// </summary>
    void ScaleOptionImage() {
        if (_OptionImageSprite != null) {
            Vector3 Original = ImageScale;
            Vector3 Expand = ImageScale * 1.15f;
            Transform t = _OptionImageSprite.transform;
            _OptionAnimSequence = DOTween.Sequence();
            _OptionAnimSequence.Append(t.DOScale(Expand, 0.2f));
            _OptionAnimSequence.Append(t.DOScale(Original, 0.2f));
            _OptionAnimSequence.SetLoops(-1);
            _OptionAnimSequence.SetUpdate(true);
        }
    }

    void ColourOptionText(Color colour) {
        
        if (_OptionTextSprite != null) {
            Charset.ColourCharSetSprite(_OptionTextSprite, _OptionIsDisabled ? ColourHelper.GrayColour : colour);
        }
    }

    public void DeSelect() {
        if (_OptionAnimSequence != null) { 
            // Kill(true) completes the sequence before killing it. Scale and position are then
            // reset explicitly to their recorded defaults.
            _OptionAnimSequence.Kill(true);
        }
        if (_OptionTextSprite != null) { 
            ColourOptionText(OptionTextColour);
        }

        if (_OptionImageSprite != null) {
            _OptionImageSprite.transform.localScale = ImageScale;
            _OptionImageSprite.transform.localPosition = _OptionImageDefaultLocalPosition;
        }
    }
	
	void Awake () {
        _OptionAction = GetComponent<OptionAction>();
	}

	void Start () {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        // The renderer on this object itself is hidden, so only the created image and text sprites
        // are shown.
        sr.enabled = false;

        if (OptionImage != null) {
            // Image
            _OptionImageSprite = SpriteHelper.CreateGameObjectFromTexture("MenuOption", OptionImage, true);
            _OptionImageSprite.transform.parent = transform;
            _OptionImageSprite.transform.localPosition = new Vector3(ImageOffset, 0f);
            _OptionImageSprite.transform.localScale = ImageScale;
            _OptionImageSprite.layer = (int)RenderLayer;
            _OptionImageDefaultLocalPosition = _OptionImageSprite.transform.localPosition;

            SpriteRenderer ssr = _OptionImageSprite.GetComponent<SpriteRenderer>();
            ssr.sortingLayerName = GameGlobals.SortingLayers.Foreground;
            ssr.sortingOrder = OrderInLayer;
        }

        // The mission-play option is drawn disabled whenever the player's settings report that a
        // game cannot start.
        if (_OptionAction.OptionType == GameGlobals.MenuOptionType.MissionPlay) {
            RenderOptionText(! PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).IsStartGameValid());
        }
        else { 
            RenderOptionText(false);
        }


        // Deactivation happens after the sprites are built, so a suppressed option hides its
        // children along with it.
        if (SupressForAndroid && Application.platform == RuntimePlatform.Android) {
            this.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Can be called again to redraw; it destroys the old sprite first. A leading space in
    /// OptionText is kept as one space in front of the translation, while the lookup key is trimmed
    /// and lower-cased. For example, " Play" looks up "play" and displays it preceded by a space.
    /// </summary>
    public void RenderOptionText(bool isDisabled) {

        if(_OptionTextSprite != null) {
            Destroy(_OptionTextSprite);
        }

        _OptionIsDisabled = isDisabled;

        if (OptionText.IsNullOrEmpty() == false) {
            string d = OptionText[0] == ' ' ? " " : string.Empty;
            string s = d + LocalizationManager.Instance.Value(OptionText.Trim().ToLowerInvariant());
            Rect r;
            GameObject go = Charset.Instance.GetStringAsSprite(s, out r, GameGlobals.SortingLayers.Foreground, RenderLayer);
            go.transform.parent = transform;
            // Offset by half the width so that, for a centred sprite, the text starts at this
            // object's origin, to the right of an image placed at a negative ImageOffset.
            go.transform.localPosition = new Vector3(r.width * 0.5f, 0f);
            Charset.SortingOrder(go, OrderInLayer);
            _OptionTextSprite = go;
            ColourOptionText(OptionTextColour);
        }
    }

	void Update () {
	
	}
}
