using DG.Tweening;
using HSGlobals;
using UnityEngine;
using HyperSentinel.Mixer;
using System.Collections.Generic;

// This script will control power up behaviour
public class PowerUp : MonoBehaviour, IPowerUpBehaviour, IMixerTaggable
{
    // The mixer player this power up is tagged to
    public MixerPlayerStat PlayerStat { get; set; }

    #region Public Members

    // A property for mixer users
    public int BouncingScoreValue { get { return _bouncingScoreValue; } private set { _bouncingScoreValue = value; } }
    private int _bouncingScoreValue = 25;

    public void SetBouncingScore25() { BouncingScoreValue = 25; }

    public void SetBouncingScore50() { BouncingScoreValue = 50; }

    public void SetBouncingScore100() { BouncingScoreValue = 100; }

    public void SetBouncingScore200() { BouncingScoreValue = 200; }

    public void SetBouncingScore500() { BouncingScoreValue = 500; }

    public void SetBouncingScore1000() { BouncingScoreValue = 1000; }

    /// <summary>
    /// Levels 1 to 9 map to rising scores. Any other level, including 0 and anything above 9, gives
    /// 25. This switch never sets 1000.
    /// </summary>
    public void SetBossRunBouncingScore(int valueLevel)
    {
        switch (valueLevel)
        {
            case 1:
                SetBouncingScore25();
                break;
            case 2:
            case 3:
                SetBouncingScore50();
                break;
            case 4:
            case 5:
                SetBouncingScore100();
                break;
            case 6:
            case 7:
                SetBouncingScore200();
                break;
            case 8:
            case 9:
                SetBouncingScore500();
                break;
            default:
                SetBouncingScore25();
                break;
        }
    }

    // If this is greater than 0.0f, the power up cannot be collected until the time since spawn has elapsed
    public float AllowCollectionDelay;

    // True if this is a bouncing power up that does not fall off the bottom of the screen or end up in the space layers
    public bool BouncingPowerUp;

    // The type of power up that this script represents
    public GameGlobals.PowerUpTypes PowerUpType;

    // The Sprite texture to display when this power up is collected
    public Texture2D CollectedTexture;

    // Sprites to display when this power up is collected for the score power up
    public Texture2D Collected25;
    public Texture2D Collected50;
    public Texture2D Collected100;
    public Texture2D Collected200;
    public Texture2D Collected500;
    public Texture2D Collected1000;

    public NameTag _NameTagPrefab;

    #endregion



    #region Private Members

    // The power up manager for the level
    private GameplayManager m_PowerUpManager;

    // The sprite renderer for this power up
    private SpriteRenderer m_Renderer;

    // The outline sprite for the power up
    private GameObject m_Outline;

    // The move sequence for destroying the power up after a timeout
    private Sequence _moveSequence;

    // The delayed call and flashing for removing the power up after a timeout
    private Tween _timeoutCall;

    // The rigid body for a bouncing power up
    private Rigidbody2D m_rigidBody;

    // A reference to the spriter renderer for the players' sentinel
    private SpriteRenderer _sentinelRenderer;

    // The time this power up was created
    private float m_TimeSpawned;

    // Turn on to get it to move system to the player
    private bool _attracted;

    // // If we are attracting the power up, we need to be able to kill this in case we collect it early and had this set to move to us thanks to the attraction
    private Tweener attractMove;

    #endregion


    #region Public Methods

    public void ApplyImpulse(float minForce, float maxForce)
    {
        if (m_rigidBody == null)
            return;

        // Fire them either side
        float yimpulse = 0.0f;
        float ximpulse = 0.0f;

        // A float Random.Range with reversed bounds still returns a value between them, so the
        // negative branch gives a value from -maxForce to -minForce.
        if (Random.Range(0, 2) == 0)
            ximpulse = Random.Range(minForce, maxForce);
        else
            ximpulse = Random.Range(-minForce, -maxForce);

        if (Random.Range(0, 2) == 0)
            yimpulse = Random.Range(minForce, maxForce);
        else
            yimpulse = Random.Range(-minForce, -maxForce);

        m_rigidBody.AddForce(new Vector2(ximpulse, yimpulse), ForceMode2D.Impulse);
    }

    public void Collected(int scoreValue = 0)
    {
        ///////////////////// Mixer change for player powerups
        if (PlayerStat != null)
        {
            CollectedMixer();
            return;
        }


        GameObject collectedSprite = null;
        // If the power up is score type, check the score given to see which collected texture we are going to use
        if (PowerUpType == GameGlobals.PowerUpTypes.Score)
        {
            Texture2D collectedTexture = null;
            // A score value with no matching texture shows no collection sprite.
            switch (scoreValue)
            {
                case 25:
                    collectedTexture = Collected25;
                    break;
                case 50:
                    collectedTexture = Collected50;
                    break;
                case 100:
                    collectedTexture = Collected100;
                    break;
                case 200:
                    collectedTexture = Collected200;
                    break;
                case 500:
                    collectedTexture = Collected500;
                    break;
                case 1000:
                    collectedTexture = Collected1000;
                    break;
            }

            if (collectedTexture != null)
                collectedSprite = SpriteHelper.CreateGameObjectFromTexture("PowerUpCollection", collectedTexture, true);
        }
        else
        {
            // Create the sprite object for the collection texture... for the default case
            if (PowerUpType != GameGlobals.PowerUpTypes.None && CollectedTexture != null)
                collectedSprite = SpriteHelper.CreateGameObjectFromTexture("PowerUpCollection", CollectedTexture, true);
        }

        if (collectedSprite != null)
        {
            var collectedSpriteRenderer = collectedSprite.GetComponent<SpriteRenderer>();
            collectedSpriteRenderer.sortingLayerName = HSGlobals.GameGlobals.SortingLayers.PowerUp;
            collectedSprite.transform.position = transform.position;

            // animate its feels
            collectedSprite.transform.DOScale(new Vector3(2.25f, 2.25f, 2.25f), 1.5f);

            // also fade out
            Sequence move = DOTween.Sequence();
            move.Append(collectedSpriteRenderer.DOFade(0.0f, 1.75f));
            move.AppendCallback(() =>
            {
                // Destroy the collected sprite
                Destroy(collectedSprite);
            });
        }

        // Now remove the collected power up
        RemovePowerUp(true);
    }

    public void Attract()
    {
        _attracted = true;

        // Kill the don't attract to player move sequence
        _moveSequence.Kill(false);
    }

    #endregion

    #region Mixer methods
    private void CollectedMixer()
    {
        MixerAllyScored(PlayerStat, 1);
        // Now remove the collected power up
        RemovePowerUp(true);
    }

    private void MixerAllyScored(MixerPlayerStat mixerPlayer, int defenceAmount)
    {
        if (mixerPlayer == null)
            return;

        mixerPlayer.DefenceCount += defenceAmount;

        AnimateNameTag(mixerPlayer.NameTagText, ColourHelper.RGBToUnity(0,100,255));

    }
    #endregion

    public void AnimateNameTag(string nameTagText, Color tagColour)
    {
        if (_NameTagPrefab == null)
            return;

        // An empty name shows no tag.
        if (nameTagText == string.Empty)
            return;

        var nameTag = Instantiate(_NameTagPrefab);
        nameTag.transform.position = this.transform.position;


        nameTag.TagColour = tagColour;
        nameTag.UpdateText(nameTagText);
        nameTag.ApplyFadeOut(0.5f, 2.0f, 2.0f);
    }


    #region MonoBehaviour Methods

    /// <summary>
    /// Set up references
    /// </summary>
    private void Awake()
    {
        // Get a reference to the power up level manager so we can let it know of our collection
        var gameManagerObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (gameManagerObject != null)
            m_PowerUpManager = gameManagerObject.GetComponent<GameplayManager>();

        var _sentinel = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Sentinel);
        if (_sentinel != null)
            _sentinelRenderer = _sentinel.GetComponent<SpriteRenderer>();

        Transform comp = transform.Find("Outline");
        if (comp != null)
            m_Outline = comp.gameObject;

        m_rigidBody = gameObject.GetComponent<Rigidbody2D>();
        m_Renderer = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// On start, remember the time we were created
    /// </summary>
    private void Start()
    {
        m_TimeSpawned = Time.time;
    }

    /// <summary>
    /// Remove the power up when it gets to a specific height
    /// </summary>
    private void Update()
    {
        // Only remove a non-bouncing power up if it gets to a specific height
        if (!BouncingPowerUp)
        {
            // This check repeats every frame while the power-up is above the top bound.
            if (gameObject.transform.position.y > GameWorld.instance.maxBounds.y)
                StartCoroutine(PausePowerup(0.75f));
        }

        // If we are attracted to the player, follow us close and then get sucked in to our target
        if (_attracted)
            FollowPlayer();
    }
    #endregion


    #region Private Methods

    // Animate this power up floating up the screen on a zigzag path
    public void Animate()
    {
        // Create the points for the path it will take
        List<Vector3> points = new List<Vector3>();

        float currentPosX = transform.position.x;
        float currentPosY = transform.position.y;
        float currentPosZ = transform.position.z;
        float xPosDir = 10.0f;
        float yPosDir = 15.0f;

        points.Add(new Vector3(currentPosX, currentPosY, currentPosZ));

        // X flips by ±10 and Y climbs 15 per point. The point is added before the step, so the
        // start point appears twice. From (0,0) the path runs (0,0),(0,0),(-10,15),(0,30) and so
        // on, climbing 285 in 15 seconds.
        for (int i = 0; i < 20; i++)
        {
            xPosDir *= -1.0f;

            points.Add(new Vector3(currentPosX, currentPosY, currentPosZ));

            currentPosX += xPosDir;
            currentPosY += yPosDir;
        }

        // Set off a tween path to follow a sine 'wave path'
        _moveSequence = DOTween.Sequence();
        _moveSequence.Append(transform.DOLocalPath(points.ToArray(), 15.0f, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.Linear));
        _moveSequence.AppendCallback(() =>
        {
            RemovePowerUp(true);
        });
    }

    // Called when this script's collider starts touching another game object collider
    private void OnCollisionEnter2D(Collision2D col)
    {
        // If the delay has not expired, we can't get this power up yet
        if (!CollectionAllowed())
            return;

        CollectedPowerUp(col.gameObject);
    }

    // Called when this script's collider starts touching another game object collider
    private void OnTriggerEnter2D(Collider2D col)
    {
        // If the delay has not expired, we can't get this power up yet
        if (!CollectionAllowed())
            return;

        CollectedPowerUp(col.gameObject);
    }

    private bool CollectionAllowed()
    {
        bool allowCollection = true;
        // With a delay of 0 or less, the power-up can be collected at once.
        if (AllowCollectionDelay > 0.0f)
        {
            if ((Time.time - m_TimeSpawned) < AllowCollectionDelay)
                allowCollection = false;
        }

        return allowCollection;
    }

    /// <summary>
    /// Let the power up level manager know we have been collected
    /// </summary>
    /// <param name="collidedWith">the game object we were picked up by</param>
    private void CollectedPowerUp(GameObject collidedWith)
    {
        // Only contact with the sentinel collects the power-up. Other contacts are ignored.
        var sentinel = collidedWith.gameObject.GetComponent<SentinelRender>();
        if (sentinel != null)
        {
            m_PowerUpManager.gameObject.SendMessage("OnPowerUpCollected", gameObject, SendMessageOptions.DontRequireReceiver);

            // HSGame event - Score power up collected
            if (PowerUpType == GameGlobals.PowerUpTypes.Score)
                GameGlobals.gameEvent.SendPlayerContactEvent(EntityType.ScorePickup);
        }
    }

    // The power up has been given time to bounce outside the visible area of the screen, but this time has finished
    private System.Collections.IEnumerator PausePowerup(float delaySeconds)
    {
        // The float path is killed so its end callback does not remove the power-up a second time
        // during the pause.
        _moveSequence.Kill(false);
        yield return new WaitForSeconds(delaySeconds);
        RemovePowerUp(false);
    }

    /// <summary>
    /// When removing the power up, we need to remove the outline as well
    /// </summary>
    private void RemovePowerUp(bool destroyImmediately)
    {
        // Stop the float path and timeout so they do not act on a destroyed power up
        if (_moveSequence != null)
            _moveSequence.Kill(false);
        if (_timeoutCall != null)
            _timeoutCall.Kill(false);

        // Destroy the outline object
        Destroy(m_Outline);

        // Destroy this power up straight away or fade it out first
        if (destroyImmediately)
        {
            Destroy(gameObject);
        }
        else
        {
            // A non-immediate removal fades out over half a second and then destroys the object.
            m_Renderer.DOFade(0.0f, 0.5f).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }

    /// <summary>
    /// Flashing starts 2 seconds before the timeout. For example, a timeout of 10 starts flashing
    /// at 8.
    /// </summary>
    public void SetTimeout(float timeoutPeriod)
    {
        // We keep the object flickering for a period just prior to disappearing
        float flashPeriod = 2.0f;

        // We call method to flicker power up when the speficied timeout period is reached
        _timeoutCall = DOVirtual.DelayedCall(timeoutPeriod - flashPeriod, () =>
        {
            FlashRemoval(flashPeriod);
        });
    }

    private void FlashRemoval(float flashPeriod)
    {
        const float timeOnOff = 0.1f;
        // 2 / 0.1 gives 20 loops. Each loop lasts 0.2 seconds, so the flashing runs about 4
        // seconds before removal.
        int flashingLoops = (int)(flashPeriod / timeOnOff);

        Sequence flashSequence = DOTween.Sequence();
        _timeoutCall = flashSequence;
        flashSequence.Append(m_Renderer.DOFade(1.0f, 0.0f));
        flashSequence.AppendInterval(timeOnOff);
        flashSequence.Append(m_Renderer.DOFade(0.0f, 0.0f));
        flashSequence.AppendInterval(timeOnOff);

        flashSequence.SetLoops(flashingLoops);
        flashSequence.OnComplete(() =>
        {
            RemovePowerUp(true);
        });
    }

    private void FollowPlayer()
    {
        if (_sentinelRenderer == null)
            return;
        // A running attraction tween is not restarted, so the target is only refreshed between
        // tweens.
        if (attractMove != null && attractMove.IsPlaying())
            return;

        var moveToLocation = _sentinelRenderer.transform.position;

        // Check the direction the player is travelling in so we can get this powerup to chase behind se
        var sentinelMotion = _sentinelRenderer.gameObject.GetComponent<SentinelMotion>();
        if (sentinelMotion != null)
        {
            // The target point sits 50 units behind the sentinel on the side it is moving away
            // from.
            if (sentinelMotion.CurrentDirection == SentinelMotion.Direction.Left)
                moveToLocation = new Vector3(moveToLocation.x - 50.0f, moveToLocation.y, moveToLocation.z);
            else
                moveToLocation = new Vector3(moveToLocation.x + 50.0f, moveToLocation.y, moveToLocation.z);
        }

        var moveDistance = SpriteHelper.DistanceToLocation(this.transform, moveToLocation);
        if (moveDistance == 0)
            return;

        // Duration scales with distance. For example, 150 units takes 0.5 seconds.
        float moveDuration = 1.0f * (moveDistance / 300.0f);// 1 second at 300 units distance
        attractMove = transform.DOMove(moveToLocation, moveDuration).SetEase(Ease.InCubic).OnComplete(() =>
        {
            // Collect and remove the powerup
            RemovePowerUp(true);
            // Destroy takes effect at the end of the frame, so the collection message is still
            // sent after RemovePowerUp.
            CollectedPowerUp(_sentinelRenderer.gameObject);
        });
    }

    #endregion
}
