/*
 * Draws a drop shadow that copies the parent's sprite, offset by a distance that grows with
 * shadowHeightFactor. Redraw does all the work: it refreshes the sprite, widens the offset range
 * by half during boss battles, and cancels the parent's rotation and any parent scale above 1. It
 * resets its own rotation so the shadow stays upright.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    private SpriteRenderer _shadowSprite;
    private SpriteRenderer _parentSprite;
    private SentinelMotion _sentinelMotion;
    private GameplayManager _gameplayManager;

    public float _MinShadowOffset = 6.0f;
    public float _MaxShadowOffset = 12.0f;

    public float shadowHeightFactor
    {
        get;
        set;
    }

    void Awake()
    {
        _shadowSprite = GetComponent<SpriteRenderer>();
        _parentSprite = transform.parent.gameObject.GetComponent<SpriteRenderer>();

        GameObject gameoObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameoObj != null)
        {
            _gameplayManager = gameoObj.GetComponent<GameplayManager>();
        }
    }

    void Start()
    {
        SpriteHelper.SetAlpha(_shadowSprite, 0.8f, true);
    }

    public void Redraw()
    {
        _shadowSprite.sprite = _parentSprite.sprite;

        float minShadowOffset = _MinShadowOffset;
        float maxShadowOffset = _MaxShadowOffset;

        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            minShadowOffset = minShadowOffset * 1.5f;
            maxShadowOffset = maxShadowOffset * 1.5f;
        }

        // Example: a factor of 0.5 gives 9 in normal play. In a boss battle the range is 9 to 18,
        // which gives 13.5. Lerp clamps the factor to 0 to 1.
        float shadowOffset = Mathf.Lerp(minShadowOffset, maxShadowOffset, shadowHeightFactor);
     
        // Negative x and positive y, turned by the inverse of the parent's rotation so the offset
        // stays steady on screen.
        Vector2 localOffset = new Vector2(-shadowOffset, shadowOffset);
        // Inverts the parent scale, capped at 1. A parent scale of 2 gives 0.5, which keeps the
        // shadow's world size, while a parent scale of 0.5 leaves the shadow at 1.
        Vector2 parentLocalScale = new Vector2(Mathf.Clamp(1.0f / transform.parent.localScale.x, 0.0f, 1.0f), Mathf.Clamp(1.0f / transform.parent.localScale.y, 0.0f, 1.0f));

        localOffset = Quaternion.Inverse(transform.parent.localRotation) * localOffset;

        transform.localPosition = localOffset;
        transform.localScale = parentLocalScale;
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f); 
    }
}
