/*
 * Draws the score as digit sprites near the top of the HUD camera view, with a label sprite to
 * their left on 16:9 screens, and redraws them each time UpdateScore runs. Awake caches the camera
 * bounds, the aspect check and the GameplayManager that every later method reads, so it must run
 * before Start or any UpdateScore call. UpdateScore adds a possibly multiplied amount to the
 * player's stored score and raises a scored event. It then calls DisplayScore, which destroys the
 * previous digit object, builds a new one and plays either a short vertical pop or, for large
 * gains, three tinted copies that shrink into place through ZoomBonusScore. The mixer methods draw
 * a score passed in by the caller instead, using a plus or minus sign as the label.
 */
using System.Collections;

using UnityEngine;

using HyperSentinel.Localization;
using DG.Tweening;

/// <summary>
/// Awake reads this Camera with GetComponent and immediately calls OrthographicBounds on it, so the
/// component has to exist.
/// </summary>
[RequireComponent (typeof(Camera))]
public class ScoreHandler : MonoBehaviour {

    /// <summary>
    /// Set in Awake from the object tagged Game; Start and the display paths read its mode flags
    /// without a null check, so that tagged object must exist when Awake runs.
    /// </summary>
    private GameplayManager _gameplayManager;

    // Margins are 15 units from the top left corner of the screen.
    public float      SafeAreaPaddingX = 15;
    public float      SafeAreaPaddingY = 15;

    /// <summary>
    /// Passed as the third argument of GetIntAsSprite when the shown digits are built and when both
    /// label methods measure digit width.
    /// </summary>
    public int        ScoreDigitSize = 7;
    public Color      ScoreLabelColour = ColourHelper.CyanColour;
    public Color      ScoreValueColour = ColourHelper.WhiteColour;
    public Color      ScoreNegativeColour = ColourHelper.RedColour;

    // if the last reward chunk given score is greater than this value then show something else.
    public int        ExtraAnimationScoreValue = 150;

    /// <summary>
    /// Computed once in Awake; extents.y minus SafeAreaPaddingY gives the y of every score and
    /// label row, so later changes to the camera size are not picked up.
    /// </summary>
    private Bounds      m_ScreenBounds;
    private Camera      m_HUDCamera;
    /// <summary>
    /// Assigned only by MixerHostDisplayScoreLabel so the mixer sign can be replaced; the sprite
    /// built by DisplayScoreLabel is not kept here.
    /// </summary>
    private GameObject  m_Label;
    /// <summary>
    /// Each redraw destroys the object held here before building a new one, so only one live score
    /// row stays parented to this transform.
    /// </summary>
    private GameObject  m_Score;

    /// <summary>
    /// True for any aspect other than 16:9; no label is then drawn and the digits sit at x 0
    /// instead of being shifted right by half a measured label width.
    /// </summary>
    private bool   _narrowScreen;

    /// <summary>
    /// Set in Awake, so if several instances exist the last one to wake is the one kept.
    /// </summary>
    public static ScoreHandler instance { get; set; }

    void Awake()
    {
        instance = this;

        m_HUDCamera = GetComponent <Camera>();
        m_ScreenBounds = m_HUDCamera.OrthographicBounds();

        if ( CameraHelper.GetCameraAspectRatio() != HSGlobals.GameGlobals.CameraAspectRatio.Aspect16_9 )
        {
            _narrowScreen = true;
        }

        // Cache for reference
        GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);

        if (gameObject != null) {
            _gameplayManager = gameObject.GetComponent<GameplayManager>();
        }
    }

    /// <summary>
    /// Mixer mode is checked before surge mode; in surge mode without the mixer, nothing is drawn
    /// at start.
    /// </summary>
    void Start() 	
    {
        if ( _gameplayManager.IsMixerOn == true ) 
        {
            MixerHostDisplayScore ( _gameplayManager.MixerHostStat.Score );
        }
        else if ( _gameplayManager.IsSurgeMode == false )
        {
            int score = PlayerSettingManager.Instance.Player ( HSGlobals.GameGlobals.PlayerNumber ).CurrentScore;


            DisplayScoreLabel (score);
            DisplayScore ();
        }
    }

    /// <summary>
    /// Example with the default threshold of 150: an amount that becomes 150 after the multiplier
    /// plays the three-copy bonus effect, while 149 plays the pop. With ignoreMultiplier the raw
    /// amount is added and compared.
    /// </summary>
    public void UpdateScore(int scoreUpdate, bool ignoreMultiplier = false)  
    {
        // don't do anything if the game mode is surge
        if ( _gameplayManager.IsSurgeMode == true )
        {
            return;
        }

        // Get multiplier
        Multiplier multiplier = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier;
        HSGlobals.GameGlobals.GameMode gameMode = PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode;

        // Update Scores
        int adjustedscoreUpdate = (ignoreMultiplier == true ? scoreUpdate : multiplier.MultiplyScore(scoreUpdate));

        PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentScore += adjustedscoreUpdate;

        // The event carries the level score and multiplier level read from the player record after
        // the total is updated, not the amount just added.
        HSGlobals.GameGlobals.gameEvent.SendPlayerScoredEvent (
            gameMode,
            PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentLevelScore,
            PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.MultiplierLevel
        );

        // Display score
        DisplayScore (true, adjustedscoreUpdate >= ExtraAnimationScoreValue );

    }

    // MIXER STUFF

    public void MixerHostDisplayScore( int score )
    {
        if ( _gameplayManager.IsMixerOn == false )
        {
            return;
        }

        // Drawn first; it returns at once on narrow screens, leaving any earlier mixer label in
        // place.
        MixerHostDisplayScoreLabel( score ); // handle narrow screen

        // 1. Remove score if exist
        if ( m_Score != null ) 
        {
            Destroy (m_Score);	
        }

        // Digits are built from the absolute value, so the sign shows only through the label and
        // colour: -40 draws 40 in ScoreNegativeColour beside a minus sign.
        int absScore = Mathf.Abs( score );

        Rect rect;
        float labelWidth = 0;

        // 3. Get Label size
        if ( _narrowScreen == false )
        {
            // A temporary sprite for 0 is built on the Default layer only to read its width, then
            // destroyed; DisplayScore passes 2 here instead of 1, so the two paths shift the
            // digits by different amounts.
            GameObject labelObject = Charset.Instance.GetIntAsSprite ( 0, out rect, 1, string.Empty, HSGlobals.GameGlobals.GameLayers.Default );
            labelWidth = rect.width;
            Destroy ( labelObject );
        }

        // 2. Get the sprite with score number
        GameObject digitObject = Charset.Instance.GetIntAsSprite ( absScore, out rect, ScoreDigitSize, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD );     
        Charset.ColourCharSetSprite (digitObject, score < 0 ? ScoreNegativeColour : ScoreValueColour);

        digitObject.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
        digitObject.transform.parent = transform;
        // Example: with extents.y 100 and padding 15, the row sits at y 85 with x equal to half
        // the measured label width.
        digitObject.transform.localPosition = new Vector3 (labelWidth * 0.5f, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);

        // pop animation
        Sequence seq = DOTween.Sequence ();

        // Stretches Y to 1.65 and back to 1 in two 0.075 second steps, 0.15 seconds in all.
        seq.Append ( digitObject.transform.DOScaleY( 1.65f, 0.075f ) );
        seq.Append ( digitObject.transform.DOScaleY( 1f, 0.075f ) );

        // 4. Set it
        m_Score = digitObject; // used to remove label

    }

    /// <summary>
    /// Builds the plus or minus sign shown to the left of the mixer score, replacing any previous
    /// sign.
    /// </summary>
    private void MixerHostDisplayScoreLabel( int score )
    {
        if (_narrowScreen == true)
        {
            return;
        }

        if ( m_Label != null ) 
        {
            Destroy (m_Label);	
        }

        Rect rect;
        GameObject wordObject;


        // Get the Label sprite.
        GameObject digitObject = Charset.Instance.GetIntAsSprite ( score, out rect, ScoreDigitSize, string.Empty, HSGlobals.GameGlobals.GameLayers.Default );     

        float digitObjectWidth = rect.width;

        Destroy (digitObject);

        // A score of zero gets a plus sign.
        string sign = score < 0 ? "-" : "+";


        // Must be placed in the foreground
        wordObject = Charset.Instance.GetStringAsSprite ( sign, out rect, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD);
        Charset.ColourCharSetSprite(wordObject, score < 0 ? ScoreNegativeColour : ScoreValueColour);

        float wordTotalWidth = digitObjectWidth; 
        float posX = -(wordTotalWidth * 0.5f);

        wordObject.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
        wordObject.transform.parent = transform;
        wordObject.transform.localPosition = new Vector3 (posX, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);

    
        m_Label = wordObject;
    }
    // END MIXER STUFF

    private void DisplayScore()  
    {
        DisplayScore (false, false);
    }

    private void DisplayScore(bool scoreUpdate)  
    {
        DisplayScore (scoreUpdate, false);
    }

    /// <summary>
    /// The score shown is always read from the player record, not passed in.
    /// </summary>
    private void DisplayScore(bool scoreUpdate, bool extraAnimation) 
    {
        if ( _gameplayManager.IsSurgeMode == true )
        {
            return;
        }

        // 1. Remove score if exist
        if ( m_Score != null ) 
        {
            Destroy (m_Score);	
        }

        int score = PlayerSettingManager.Instance.Player (HSGlobals.GameGlobals.PlayerNumber).CurrentScore;


        Rect rect;
        float labelWidth = 0;

        // 3. Get Label size
        if ( _narrowScreen == false )
        {
            GameObject labelObject = Charset.Instance.GetIntAsSprite ( 0, out rect, 2, string.Empty, HSGlobals.GameGlobals.GameLayers.Default );
            labelWidth = rect.width;
            Destroy ( labelObject );
        }

        // 2. Get the sprite with score number
        GameObject digitObject = Charset.Instance.GetIntAsSprite ( score, out rect, ScoreDigitSize, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD );     
        Charset.ColourCharSetSprite (digitObject, ScoreValueColour);

        digitObject.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
        digitObject.transform.parent = transform;
        digitObject.transform.localPosition = new Vector3 (labelWidth * 0.5f, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);

        if ( scoreUpdate == true )
        {
            if ( extraAnimation == true )
            {
                float delay = 0;

                // Three copies start 0, 0.1 and 0.2 seconds apart, tinted yellow, green and blue;
                // the loop index is also their sorting order, so later copies draw over earlier
                // ones.
                for (int i = 0; i < 3; i++)
                {
                    Color colour = ColourHelper.WhiteColour;

                    switch ( i )
                    {
                    case 0:
                        colour = ColourHelper.YellowColour;
                        break;
                    case 1:
                        colour = ColourHelper.GreenColour;
                        break;
                    case 2:
                        colour = ColourHelper.BlueColour;
                        break;
                    }


                    // The clone has no parent until ZoomBonusScore runs after its delay and moves
                    // it under this transform.
                    GameObject scoreFX = (GameObject)Instantiate( digitObject );
                    // Each copy ends 8 units below the score row.
                    float destinationyPos = digitObject.transform.localPosition.y - 8;

                    StartCoroutine( ZoomBonusScore( delay, scoreFX, colour, i, destinationyPos ) );

                    delay += 0.1f;
                }

            }
            else
            {
                // pop animation
                Sequence seq = DOTween.Sequence ();

                seq.Append ( digitObject.transform.DOScaleY( 1.65f, 0.075f ) );
                seq.Append ( digitObject.transform.DOScaleY( 1f, 0.075f ) );
            }
        }

        m_Score = digitObject; // used to remove label

    }

    /// <summary>
    /// After the delay, tints the copy, blows it up to scale 5 at a quarter of the bounds height,
    /// then over 0.5 seconds shrinks it to scale 1 while moving it down to destinationyPos and
    /// destroys it. Example: with extents.y 100 and padding 15 it starts at y 25 and ends at 77.
    /// </summary>
    IEnumerator ZoomBonusScore( float delay, GameObject scoreFX, Color colour, int sortingOrder, float destinationyPos )
    {
        yield return new WaitForSeconds (delay);


        SpriteRenderer parentRenderer = scoreFX.GetComponent<SpriteRenderer>();
        
        // colour sprite overlays
        Charset.ColourCharSetSprite (scoreFX, colour );
        
        scoreFX.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
        scoreFX.transform.parent = transform;
        scoreFX.transform.localScale = new Vector3( 5, 5, 5 );
        scoreFX.transform.localPosition = new Vector3( 0, m_ScreenBounds.extents.y * 0.25f, 1 );

        parentRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.Foreground;
        parentRenderer.sortingOrder = sortingOrder;
        parentRenderer.SetAlpha(0.9f, true);
        
        // The root and every child get the same layer and sorting order, so each copy stacks as
        // one unit against the other copies.
        foreach ( Transform fxObject in scoreFX.transform )
        {
            // the score will be hud object
            fxObject.gameObject.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
            
            SpriteRenderer sprite = fxObject.GetComponent<SpriteRenderer> ();
            
            sprite.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.Foreground;
            sprite.sortingOrder = sortingOrder;

            // Each child fades to 0.1 alpha over 0.5 seconds, matching the scale and move tweens.
            sprite.DOFade ( 0.1f, 0.5f ); //transition layer fade.
        }


        Sequence animSequence = DOTween.Sequence ();

        // Both tweens are joined at time zero, so scale and move run together and the destroy
        // callback fires after 0.5 seconds.
        animSequence.Join ( scoreFX.transform.DOScale ( new Vector3 (1, 1, 1 ), 0.5f ) );
        animSequence.Join ( scoreFX.transform.DOLocalMoveY (destinationyPos, 0.5f ) );
        animSequence.AppendCallback (
            () => 
            {
                Destroy ( scoreFX ); 
            }
        );    
    }

    /// <summary>
    /// Called only from Start, and its object is not stored, so the label keeps the offset measured
    /// from the starting score and is never replaced.
    /// </summary>
    private void DisplayScoreLabel( int score )
    {
        if (_narrowScreen == true)
        {
            return;
        }

        // get format score display.
        Rect charSize;
        // Localized text looked up by key; it is drawn as the label word.
        string label = LocalizationManager.Instance.Value ("sc");

        // Get the score to know how to format the score string.
        GameObject digitObject = Charset.Instance.GetIntAsSprite ( score, out charSize, ScoreDigitSize, string.Empty, HSGlobals.GameGlobals.GameLayers.Default);     
        float digitObjectWidth = charSize.width;
        
        Destroy (digitObject);


        // Must be placed in the foreground
        GameObject wordObject = Charset.Instance.GetStringAsSprite ( label , out charSize, HSGlobals.GameGlobals.SortingLayers.Foreground, HSGlobals.GameGlobals.GameLayers.HUD);
        Charset.ColourCharSetSprite(wordObject, ScoreLabelColour);
       
        float wordTotalWidth = digitObjectWidth; 
        float posX = -(wordTotalWidth * 0.5f);

        wordObject.layer = (int)HSGlobals.GameGlobals.GameLayers.HUD;
        wordObject.transform.parent = transform;
        wordObject.transform.localPosition = new Vector3 (posX, m_ScreenBounds.extents.y - SafeAreaPaddingY, 1);
    }
}
