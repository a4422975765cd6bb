/*
 * Counts hits against a threshold, reports the clamped damage as a level and a percentage, and
 * disables its 2D collider once destroyed. TakeDamage sends OnTakeDamage and then OnDestroyed by
 * SendMessage, while MarkAsDestroyed moves straight to the destroyed state without sending either
 * message.
 */
using HyperSentinel.Mixer;
using UnityEngine;

public class Armour : MonoBehaviour, IMixerTaggable
{
    public int _HitsToKill;

    private int _hitsTaken;
    private Collider2D _collider;

    public MixerPlayerStat PlayerStat { get; set; }

    public int damageLevel
    {
        get
        {
            // Clamped so extra hits never report more than _HitsToKill; e.g. 4 needed and 6 taken
            // gives 4, and damagePercent then gives 100.
            return Mathf.Min(_hitsTaken, _HitsToKill);
        }
    }

    public float damagePercent
    {
        get { return ((float)damageLevel / (float)_HitsToKill) * 100; }
    }

    public bool destroyed
    {
        get { return _hitsTaken >= _HitsToKill; }
    }

    /// <summary>
    /// This allows us to use the armour object
    /// to mock up the destruction of an enemy for
    /// the mixer.
    /// </summary>
    public void MarkAsDestroyed()
    {
        if (_HitsToKill == 0)
            return;

        if (destroyed)
            return;

        _hitsTaken = _HitsToKill;
        if (_collider != null)
            _collider.enabled = false;
    }

    public void Reset()
    {
        _hitsTaken = 0;
    }

    private void Awake()
    {
        _collider = GetComponent<Collider2D>();
    }

    private void Start()
    {
        _hitsTaken = 0;
    }

    private void Update()
    {
    }

    /// <summary>
    /// When something hits with the armour.
    /// </summary>
    public void TakeDamage(int hits)
    {
        // A threshold of zero makes the armour ignore all damage.
        if (_HitsToKill == 0)
            return;

        if (destroyed)
            return;

        _hitsTaken += hits;
        gameObject.SendMessage("OnTakeDamage", SendMessageOptions.DontRequireReceiver);
        // Checked again after adding, so OnDestroyed is sent only on the hit that reaches the
        // threshold.
        if (destroyed)
        {
            gameObject.SendMessage("OnDestroyed", SendMessageOptions.DontRequireReceiver);
            if (_collider != null)
                _collider.enabled = false;
        }
    }
}
