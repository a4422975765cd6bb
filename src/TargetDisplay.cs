/*
 * Shows a bouncing marker above an Armour-bearing parent while the sentinel is within
 * _TargetingDistance horizontally and few enough targets remain, and hides it when the sentinel
 * moves away. Start lifts the marker above the parent's sprite and records that local spot as the
 * bounce origin. Update then chooses DisplayTarget or HideTarget each frame. It deactivates the
 * marker once the armour is destroyed and does nothing in Boss Run mode.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class TargetDisplay : MonoBehaviour
{
    private SpriteRenderer _parentSpriteRenderer;
    private SpriteRenderer _spriteRenderer;
    private Armour _armour;

    private Vector3 _startJumpPosition;
    private Sequence _jumpSequence;

    public int _VerticalPixelOffset = 5;
    public float _TargetingDistance = 75.0f;

    // Use this for initialization
    void Awake()
    {
        _armour = transform.parent.GetComponent<Armour>();
        _parentSpriteRenderer = transform.parent.GetComponent<SpriteRenderer>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        if (_parentSpriteRenderer != null && _parentSpriteRenderer.sprite != null)
        {
            Vector3 position = transform.position;
            // Example: a parent sprite 20 units tall with an offset of 5 raises the marker by 5 +
            // 20 * 0.5 = 15 units.
            position.y += _VerticalPixelOffset + _parentSpriteRenderer.sprite.bounds.size.y * 0.5f;
            transform.position = position;

            _startJumpPosition = transform.localPosition;
        }
        else
        {
            _startJumpPosition = new Vector3();
        }

        _spriteRenderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_armour == null)
            return;

        if (SentinelRender.instance == null)
            return;

        if (PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).GameMode == HSGlobals.GameGlobals.GameMode.BossRun)
            return;

        if (_armour.destroyed)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            return;
        }

        // Only the horizontal gap counts, so a sentinel 74 units away in x shows the target
        // whatever the height difference.
        float distance = Mathf.Abs(SentinelRender.instance.transform.position.x - transform.position.x);

        if (distance < _TargetingDistance)
        {
            DisplayTarget();
        }
        else
        {
            HideTarget();
        }
    }

    private void DisplayTarget()
    {
        if (_spriteRenderer == null)
            return;

        if (TargetHandler.instance == null)
            return;

        // Returning while already visible keeps a new looping jump tween from starting every
        // frame.
        if (_spriteRenderer.enabled == true)
            return;

        if (TargetHandler.instance.TargetsRemaining <= TargetHandler.instance.TargetsLeftForBounce)
        {
            transform.localPosition = _startJumpPosition;

            _spriteRenderer.enabled = true;
            // This loops forever, one 5-unit hop every 0.4 s, until HideTarget kills it.
            _jumpSequence = transform.DOLocalJump(_startJumpPosition, 5.0f, 1, 0.4f).SetLoops(-1);
        }
    }

    private void HideTarget()
    {
        if (_spriteRenderer == null)
            return;

        if (_spriteRenderer.enabled == false)
            return;

        _jumpSequence.Kill();
        _spriteRenderer.enabled = false;
    }
}
