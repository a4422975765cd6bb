/*
 * Shows a modal prompt made of a curtain covering the view, wrapped text and an optional button,
 * while it mutes music, disables sound effects and stops time. SceneUtils.SystemPrompt calls
 * Display. The prompt closes either on a SystemButtonWasPressed message, such as the one
 * OptionSystemButton sends, or through Cancel; both paths unpause and may fade to a redirect
 * scene. The global prompt flag is raised in the pause step and cleared as the last step of
 * unpausing.
 */
using UnityEngine;
using GlobalExtensions;

public class SystemPromptHandler : MonoBehaviour {
    private MusicPlayer _musicPlayer;
    private SoundFxPlayer _soundFxPlayer;
    private Camera _sceneCamera;
    private GameObject _curtain;
    private ImagePrompt _button;
    private SpriteRenderer _curtainRenderer;

    public int MaximumCharactersPerLine = 32;
    public Vector3 PromptScale = new Vector3(1f, 1f, 1f);

    //for calculating the bounds of our text for alignment
    private string _textPrompt;
    private string _buttonPromptText;
    private string _redirectToScene;
    private GameObject _systemPromptSprite;

    void Awake()
    {
        _musicPlayer = AudioUtils.GetMusicPlayer();
        _soundFxPlayer = AudioUtils.GetSoundFxPlayer();
        // The HUD camera is preferred, and its bounds later size the curtain.
        _sceneCamera = RetrieveSceneCamera();
        _button = transform.GetComponentInChildren<ImagePrompt>();

        var curtainTransform = transform.Find("Curtain");
        if (curtainTransform != null)
        {
            _curtain = curtainTransform.gameObject;
            _curtainRenderer = _curtain.GetComponent<SpriteRenderer>();
        }
    }

    void Start()
    {
        HideCurtain();
    }

    public void Display(string TextPrompt, string ButtonPrompt, string RedirectToScene = "")
    {
        _textPrompt = TextPrompt;
        _buttonPromptText = ButtonPrompt;
        _redirectToScene = RedirectToScene;

        transform.localPosition = new Vector3(0, 0, 1f);
        
        ShowCurtain();
        PauseScene();
        BuildWrappedText();
        // An empty button text hides the button; ButtonPrompt must not be null, because its Length
        // is read.
        if (ButtonPrompt.Length > 0)
        {
            DisplayButton();
        }
        else
        {
            _button.gameObject.SetActive(false);
        }
    }

    private void DisplayButton()
    {
        _button.PromptText = _buttonPromptText; 
        _button.SnapToPosition(_sceneCamera);
        _button.Show();
        _button.gameObject.SetActive(true);
    }

    //send from button handler
    private void SystemButtonWasPressed()
    {
        // Arrives through SendMessage, which is why the method can stay private; closing this way
        // behaves the same as Cancel.
        HideCurtain();
        UnpauseScene();

        if (!_redirectToScene.IsNullOrEmpty())
        {
            // The fade to the redirect scene starts only after time has been restored to 1.
            SceneFader.Instance.FadeToScene(_redirectToScene);
        }
    }

    public void Cancel()
    {
        HideCurtain();
        UnpauseScene();

        if (!_redirectToScene.IsNullOrEmpty())
        {
            SceneFader.Instance.FadeToScene(_redirectToScene);
        }
    }

    private Camera RetrieveSceneCamera()
    {
        Camera camera = CameraHelper.GetHUDCamera();
        if (camera == null)
        {
            camera = CameraHelper.GetSceneCamera();
        }

        return camera;
    }

    private void PauseScene()
    {
        HSGlobals.GameGlobals.IsSystemPromptDisplayed = true;
        _musicPlayer.FadeToVolume(0f, 0f);
        _soundFxPlayer.enabled = false;
        // A time scale of 0 freezes everything driven by scaled time while the prompt is open.
        GameHelper.SetTimeScale(0f);
    }

    private void UnpauseScene()
    {
        GameHelper.SetTimeScale(1f);
        // Music comes back over half a second, while pausing cut it off instantly.
        _musicPlayer.FadeToVolume(1f, 0.5f);
        _soundFxPlayer.enabled = true;

        if (_systemPromptSprite != null)
        {
            Destroy(_systemPromptSprite);
        }

        _button.gameObject.SetActive(false);
        // Clearing the flag lets SceneUtils.SystemPrompt show a new prompt and stops
        // OptionSystemButton from forwarding presses.
        HSGlobals.GameGlobals.IsSystemPromptDisplayed = false;
    }

    private void BuildWrappedText()
    {
        // Any previous text sprite is destroyed before building, so repeated Display calls do not
        // stack text.
        if (_systemPromptSprite != null)
        {
            Destroy(_systemPromptSprite);
        }

        Rect area;
        // Text wraps at MaximumCharactersPerLine characters and is placed on the SystemPrompt
        // sorting layer and the HUD layer.
        _systemPromptSprite = Charset.Instance.GetWrappedStringAsSprite(_textPrompt, MaximumCharactersPerLine, out area, 0.25f, false, HSGlobals.GameGlobals.SortingLayers.SystemPrompt, HSGlobals.GameGlobals.GameLayers.HUD);
        _systemPromptSprite.transform.SetParent(transform);
        _systemPromptSprite.transform.localScale = PromptScale;
        Charset.ColourCharSetSprite(_systemPromptSprite, Color.white);
        _systemPromptSprite.transform.localPosition = new Vector3(0, 0, 0f);
    }

    private void ShowCurtain()
    {
        if (_curtainRenderer == null)
        {
            return;
        }

        Bounds cameraBounds = _sceneCamera.OrthographicBounds();

        _curtain.transform.localPosition = new Vector3(0, 0, 1f);
        // Scaling to 1.5 times the camera's visible width and height leaves a margin past the
        // screen edges; the bounds have zero depth, so the z scale becomes 0.
        _curtain.transform.localScale = new Vector3(cameraBounds.size.x * 1.5f, cameraBounds.size.y * 1.5f, cameraBounds.size.z * 1.5f);

        Color colour = _curtainRenderer.color;
        // The colour first goes through RGBToUnity with 0, and then its alpha is forced to 1 so
        // the curtain is opaque.
        _curtainRenderer.color = ColourHelper.RGBToUnity(colour, 0);
        _curtainRenderer.SetAlpha(1);
        _curtain.SetActive(true);
    }

    private void HideCurtain()
    {
        if (_curtain == null)
        {
            return;
        }

        _curtain.SetActive(false);
    }
}
