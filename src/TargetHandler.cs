/*
 * Shows the remaining-target HUD on the camera it sits on: a target icon near the top of the
 * screen with the current count drawn as a number beside it. Awake registers the static instance,
 * measures the orthographic screen bounds and finds the GameplayManager. Start then uses that
 * manager to build and place the sprites, so it depends on Awake having run. After that, each
 * TargetDestroyed call lowers the count, pushes a matching state to SurgeManager and redraws the
 * number. Boss runs switch to a separate count set through BuildBossTargets, and surge changes
 * stop for the rest of the run.
 */
using HSGlobals;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class TargetHandler : MonoBehaviour {

    public float SafeAreaPaddingX                   =   15.0f;
    public float SafeAreaPaddingY                   =   15.0f;

    public int  TargetsLeftForSurge                 =   5;
    public int  TargetsLeftForBounce                =   5;

    public Texture2D    _targetImage;
    public Sprite       _bossTargetSprite;
    public Color        TargetCountColour           =   ColourHelper.GreenColour;


    /// <summary>
    /// Computed once in Awake and never refreshed, so the HUD layout does not follow later camera
    /// size changes.
    /// </summary>
    Bounds              _ScreenBounds;
    Camera              _HUDCamera;
    GameObject          _TargetImageSprite;
    GameObject          _TargetCountSprite;
    int                 _TargetCount;

    bool                _isBossTargets              =   false;

    // Gameplay Manager
    GameplayManager _gameplayManager;


    // -------------------------

    public int TargetsRemaining {
        get { return _TargetCount; }
    }

    /// <summary>
    /// A count of 5 goes to 4 here, the surge state is re-evaluated against the new value, and then
    /// the number is redrawn.
    /// </summary>
    public void TargetDestroyed() {
        _TargetCount--;
        UpdateSurgeState();
        DrawTargetCount();
    }

    public void ClearAllTargets() {
        _TargetCount    =   0;
        DrawTargetCount();
    }

    /// <summary>
    /// Sets the flag that makes UpdateSurgeState return early, so surge changes stop for the rest
    /// of the run. It relies on Start having already created _TargetImageSprite.
    /// </summary>
    public void BuildBossTargets(int numberOfTargets) {
        _isBossTargets = true;
        _TargetCount    =   numberOfTargets;
        if(_bossTargetSprite != null) {
            _TargetImageSprite.GetComponent<SpriteRenderer>().sprite    =   _bossTargetSprite;
        }
        DrawTargetCount();
    }

    // Instance
    public static TargetHandler instance { get; set; }

    void Awake() {
        instance    =   this;

        _HUDCamera      =   GetComponent<Camera>();
        _ScreenBounds   =   CameraExtensions.OrthographicBounds(_HUDCamera);

        // Get the Gameplay Manager
        GameObject _GameObj             =   GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if(_GameObj != null) {
            _gameplayManager             =   _GameObj.GetComponent<GameplayManager>();
        }
    }

    // Use this for initialization
    void Start () {
        _TargetImageSprite  =   SpriteHelper.CreateGameObjectFromTexture("target-image", _targetImage, true);
        // If the icon is hidden, DrawTargetCount returns early, so no count is ever shown in surge
        // mode.
        if(_gameplayManager.IsSurgeMode) {
            // Hide this target image during surge mode
            _TargetImageSprite.SetActive(false);
        }

        BuildTargetCount();
        DrawTargetImage();
        DrawTargetCount();

        if(_gameplayManager.IsBossRunMode) {
            BuildBossTargets(0);
        }
    }
	
    // Update is called once per frame
    void Update () {
		
    }

    /// <summary>
    /// Counts the TargetDisplay components under the object tagged Destroyer. The count stays 0
    /// when no such object or component exists.
    /// </summary>
    void BuildTargetCount() {
        _TargetCount    =   0;
        GameObject parent       =   GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Destroyer);
        if(parent != null) {
            TargetDisplay[]   targets =   parent.GetComponentsInChildren<TargetDisplay>();
            if(targets != null) {
                _TargetCount    =   targets.Length;
            }
        }
    }

    void DrawTargetImage() {
        // Safeguard - we need a target sprite
        if(_TargetImageSprite == null) {
            Debug.Log("Target image could not be displayed because a target sprite has not been set.");
            return;
        }

        // The icon sits three quarters of the way to the right edge. For example, a half-width of
        // 10 units puts it at x = 7.5 from the camera centre.
        float xPosition     =   _ScreenBounds.extents.x * 0.75f;
        SpriteRenderer _spriteRenderer  =   _TargetImageSprite.GetComponent<SpriteRenderer>();

        _TargetImageSprite.layer            =   (int)GameGlobals.GameLayers.HUD;
        _TargetImageSprite.transform.parent =   transform;
        // The y value places the icon SafeAreaPaddingY units below the top edge of the view.
        _TargetImageSprite.transform.localPosition  =   new Vector3(
            xPosition,  
            _ScreenBounds.extents.y - SafeAreaPaddingY,
            1.0f); 

        _spriteRenderer.sortingLayerName    =   HSGlobals.GameGlobals.SortingLayers.Foreground;
    }

    void DrawTargetCount() {
        // Safeguard - we need an image to show the target
        if(_TargetImageSprite == null) {
            return;
        }
        // Safeguard - we only need to show the target count when the target image is shown
        if(_TargetImageSprite.activeSelf == false) {
            return;
        }

        // Remove
        if(_TargetCountSprite != null) {
            GameObject.Destroy(_TargetCountSprite);
        }

        // Draw
        Rect _TargetBounds;
        GameObject _go  =   Charset.Instance.GetIntAsSprite(_TargetCount, out _TargetBounds, 2, GameGlobals.SortingLayers.Foreground, GameGlobals.GameLayers.HUD);
        Charset.ColourCharSetSprite(_go, TargetCountColour);
        _go.layer = (int)GameGlobals.GameLayers.HUD;

        _go.transform.parent    =   transform;
        // The number is shifted right of the icon by its own rendered width. A bounds width of 1.2
        // beside an icon at x = 7.5 gives x = 8.7.
        _go.transform.localPosition =   new Vector3(
            _TargetImageSprite.transform.localPosition.x + _TargetBounds.width,
            _ScreenBounds.extents.y - SafeAreaPaddingY, 
            1.0f); 

        _TargetCountSprite          =   _go;
    }

    void UpdateSurgeState() {
        if(_isBossTargets) return;
        if(_gameplayManager.IsSurgeMode) return;

        // The thresholds are the literal 5. For example, a count of 6 gives Single, any count from
        // 5 down to 1 gives Surge, and 0 or below gives Disabled.
        if(_TargetCount > 5) {
            SurgeManager.instance.CurrentState      =   SurgeManager.SurgeState.Single;
        }
        else if(_TargetCount > 0 && _TargetCount <= 5) {
            // Check not already surging in fever mode and simulate a SurgeStarted event
            if(SurgeManager.instance.CurrentState != SurgeManager.SurgeState.Surge && _gameplayManager.IsSurgeMode == false) {
                // Started is sent only when the state is not already Surge, so the drop from 6 to
                // 5 sends it once and later drops do not.
                GameGlobals.gameEvent.SendSurgeEvent(GameEvent.Types.SurgeEvent.Phase.Started);
            }

            SurgeManager.instance.CurrentState      =   SurgeManager.SurgeState.Surge;
        }
        else if(_TargetCount <= 0) {
            // Check not already surging in fever mode and simulate a SurgeEnded event
            if(_gameplayManager.IsSurgeMode == false) {
                // Ended is sent on every call that sees a count of 0 or below, not only on the
                // first one.
                GameGlobals.gameEvent.SendSurgeEvent(GameEvent.Types.SurgeEvent.Phase.Ended);
            }

            SurgeManager.instance.CurrentState      =   SurgeManager.SurgeState.Disabled;
        }
    }

}
