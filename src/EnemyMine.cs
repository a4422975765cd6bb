/*
 * Runs a proximity mine through three states. Each frame a primed mine checks its distance to the
 * SentinelRender instance and arms itself once that distance is inside DetectionRadius. A tween
 * then drives its warning animation until it detonates. Detonation shakes the camera, vibrates the
 * controller, spawns two timed blast circles, plays a sound and reports how many mines in the
 * scene are still undetonated. States only move forward: Activate moves Primed to Active, and
 * Detonate moves Active to Detonated.
 */
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using HyperSentinel.Controller;
using UnityEngine;

public class EnemyMine : MonoBehaviour
{
    /// <summary>
    /// States advance in declaration order and never go back. Update acts on Primed and Detonated,
    /// while the tween started in Activate drives the mine while it is Active.
    /// </summary>
    public enum MineState
    {
        Primed,
        Active,
        Detonated,
    }

    public static class AnimatorVars
    {
        public static string Active = "Active";
    }

    public Sprite DestroyedSprite = null;

    public float ActiveDuration = 8.0f;
    public float DetectionRadius = 20.0f;

    public ExplosionEffect ExplosionBlastPrefab = null;

    private GameCamera _gameCamera = null;
    private SpriteRenderer _spriteRenderer = null;
    private Animator _animator = null;
    private SoundFxPlayer _soundPlayer = null;
    private MineState _currentState = MineState.Primed;

    /// <summary>
    /// Scans every EnemyMine in the scene, so the cost grows with the mine count. A mine counts
    /// while it is Primed or Active; with three mines and one already Detonated it returns 2.
    /// </summary>
    public static int MinesRemaining()
    {
        EnemyMine[] mines = FindObjectsOfType<EnemyMine>();

        int total = 0;
        foreach (EnemyMine mine in mines)
        {
            if (mine.mineState != EnemyMine.MineState.Detonated)
            {
                total++;
            }
        }
        return total;
    }

    private MineState mineState
    {
        get { return _currentState; }
    }

    /// <summary>
    /// False when either the renderer or the SentinelRender instance is missing, so with no
    /// sentinel the mine stays primed. The comparison is strict: at exactly DetectionRadius the
    /// mine does not arm.
    /// </summary>
    private bool IsInDetectionRadius
    {
        get
        {
            if (_spriteRenderer == null || SentinelRender.instance == null)
            {
                return false;
            }

            float distance = SpriteHelper.DistanceToLocation(_spriteRenderer.transform, SentinelRender.instance.transform.position);
            return (distance < DetectionRadius);
        }
    }

    private void Awake()
    {
        GameObject gameCamGameObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.MainCamera);
        if (gameCamGameObject != null)
        {
            _gameCamera = gameCamGameObject.GetComponent<GameCamera>();
        }

        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
    }

    private void Start()
    {
    }

    private void Update()
    {
        switch (_currentState)
        {
            case MineState.Primed:
                if (IsInDetectionRadius) { Activate(); }
                break;

            case MineState.Detonated:
                // Comparing first keeps the sprite from being reassigned every frame once it has
                // been swapped.
                if (DestroyedSprite != null && _spriteRenderer.sprite != DestroyedSprite)
                {
                    _spriteRenderer.sprite = DestroyedSprite;
                }
                break;
        }
    }

    private void Activate()
    {
        // This guard stops a second call from restarting the warning sound and the countdown
        // tween.
        if (_currentState != MineState.Primed)
        {
            return;
        }

        _currentState = MineState.Active;

        _soundPlayer.Play("MineWarning");

        _animator.SetBool(AnimatorVars.Active, true);
        _animator.speed = 0.25f;

        // Ramps the animator speed from 0.25 to 5 over ActiveDuration (8 seconds by default). The
        // warning animation speeds up, and Detonate runs when the tween completes.
        DOTween.To(() => _animator.speed, s => _animator.speed = s, 5, ActiveDuration).OnComplete(Detonate);
    }

    private void Detonate()
    {
        _animator.SetBool(AnimatorVars.Active, false);
        _animator.enabled = false;

        if (_gameCamera != null)
        {
            _gameCamera.Shake(10.0f);
        }

        ControllerHelper.Base().VibrateStart(VibrateIntensity.Moderate);
        CreateExplosionLarge(1.0f);
        
        // A second, smaller red blast follows 0.2 seconds after the large orange one.
        DOVirtual.DelayedCall(0.2f, () => { CreateExplosionSmall(0.3f); });

        _soundPlayer.Play("ExplosionMine");

        // State must be Detonated before MinesRemaining runs, or this mine would still be counted
        // as remaining.
        _currentState = EnemyMine.MineState.Detonated;

        GameGlobals.gameEvent.SendMineDetonatedEvent(EnemyMine.MinesRemaining());
    }

    private void CreateExplosionLarge(float blastDuration)
    {
        ExplosionEffect blast = Instantiate(ExplosionBlastPrefab) as ExplosionEffect;
        blast.transform.position = new Vector3(transform.position.x, transform.position.y, -5.0f);
        
        ExplosionCircleBlastAnimator bodyAnim = blast.GetComponent<ExplosionCircleBlastAnimator>();
        bodyAnim.CircleColour = ColourHelper.OrangeColour;
        bodyAnim.ScaleXDuration = blastDuration;
        bodyAnim.ScaleYDuration = blastDuration;
        bodyAnim.ScaleXFrom = 0;
        bodyAnim.ScaleYFrom = 0;
        bodyAnim.ScaleXTo = 1.5f;
        bodyAnim.ScaleYTo = 1.5f;
        // The circle grows from 0 to 1.5 over blastDuration, and the blast object is destroyed
        // once that same time has passed.
        bodyAnim.Animate();

        DOVirtual.DelayedCall(blastDuration, () => { Destroy(blast.gameObject); });
    }

    private void CreateExplosionSmall(float blastDuration)
    {
        ExplosionEffect blast = Instantiate(ExplosionBlastPrefab) as ExplosionEffect;
        blast.transform.position = new Vector3(transform.position.x, transform.position.y, -5.0f);

        ExplosionCircleBlastAnimator bodyAnim = blast.GetComponent<ExplosionCircleBlastAnimator>();
        bodyAnim.CircleColour = ColourHelper.RedColour;
        bodyAnim.ScaleXDuration = blastDuration;
        bodyAnim.ScaleYDuration = blastDuration;
        bodyAnim.ScaleXFrom = 0;
        bodyAnim.ScaleYFrom = 0;
        // Same as the large blast, but red and growing only to 0.5.
        bodyAnim.ScaleXTo = 0.5f;
        bodyAnim.ScaleYTo = 0.5f;
        bodyAnim.Animate();

        DOVirtual.DelayedCall(blastDuration, () => { Destroy(blast.gameObject); });
    }
}
