/*
 * Runs the viper's outer shell, a child of the ViperControl object. Each frame it mirrors its
 * sprite, the sibling "ShellShadow" and its child trails to the parent's direction. Hits add score
 * and multiplier, a sound, a flash and smoke, and in boss-run mode drop bonuses at each 10 percent
 * damage step. On destruction it spawns wreckage and particle bursts, then hides itself and its
 * shadow instead of destroying them. It also tells ViperControl, which then shows the body.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;
using UnityEngine.UI;


public class ViperShell : MonoBehaviour
{
    /// <summary>
    /// Spawned three times on death at random points inside the shell's bounds.
    /// </summary>
    public GameObject _destroyedExplosionPrefab;
    /// <summary>
    /// Placed once at the shell's position when it is destroyed.
    /// </summary>
    public GameObject _ShellDestroyedPrefab;
    
    public int _hitScore = 2;
    
    
    private ViperControl _viperControl;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _shadowRenderer;
    private TrailRenderer[] _trails;
    private SoundFxPlayer _soundPlayer;
    private Armour _armour;
    private EnemyGauge _enemyGauge = null;
    private GameplayManager _gameplayManager = null;
    private _2dxFX_Color _colourMask;

    public static class AnimatorVars
    {
        public static string Destroyed = "Destroyed";
    }

    private void Awake()
    {
        // The parent must hold the ViperControl whose direction Update reads.
        _viperControl = transform.parent.GetComponent<ViperControl>();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _colourMask = GetComponent<_2dxFX_Color>();
        
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Includes trails on child objects; their local x is moved whenever the shell turns.
        _trails = GetComponentsInChildren<TrailRenderer>();
        // Looked up on the parent, so the shadow is a sibling of the shell.
        Transform shadow = transform.parent.Find("ShellShadow");
        if (shadow != null)
        {
            _shadowRenderer = shadow.GetComponent<SpriteRenderer>();
        }
        
        GameObject game_object = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (game_object != null)
        {
            _gameplayManager = game_object.GetComponent<GameplayManager>();
        }
    }

    private void Update()
    {
        Vector3 pos = new Vector3();
        // There are no null checks here, so the controller, sprite and shadow must all exist.
        if (_viperControl.CurrentDirection == HorizontalDirection.Left)
        {
            // Acts only when the facing changes. Trails move to local x -8 when facing left and 8
            // when facing right, and keep their y and z.
            if (! _spriteRenderer.flipX)
            {
                _shadowRenderer.flipX = true;
                _spriteRenderer.flipX = true;
                foreach (TrailRenderer trail in _trails)
                {
                    pos = trail.transform.localPosition;
                    trail.transform.localPosition = new Vector3(-8, pos.y, pos.z);
                }
            }
        }
        else
        {
            if (_spriteRenderer.flipX)
            {
                _shadowRenderer.flipX = false;
                _spriteRenderer.flipX = false;
                foreach (TrailRenderer trail in _trails)
                {
                    pos = trail.transform.localPosition;
                    trail.transform.localPosition = new Vector3(8, pos.y, pos.z);
                }
            }
        }
    }
    
    /// <summary>
    /// LateUpdate runs after every Update, so the gauge tracks this frame's position.
    /// </summary>
    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            _enemyGauge.UpdatePosition(gameObject.transform.position);
        }
    }

    private void OnTakeDamage()
    {
        // During a boss battle each hit counts toward the player's multiplier.
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(_hitScore, false);
        }

        _soundPlayer.Play("Thud", 0f);
        AnimateHitExplosion();
        StartCoroutine(AnimateHit(0.2f));
        if (_enemyGauge != null)
        {
            _enemyGauge.Display(_spriteRenderer.bounds, _armour.damagePercent);
        }
        // Same rule as the body: damage exactly at 0, 10 and so on up to 90 percent drops bonuses,
        // and 40 gives level 4.
        if (_gameplayManager.IsBossRunMode
            && _armour.damagePercent < 100
            && _armour.damagePercent % 10 == 0)
        {
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
    }

    private void GenerateBossRunBonus(int valueLevel)
    {
        // Range(2, 7) spawns 2 to 6 bonuses, all from the mega bonus prefab with a level-based
        // score. No extra mega roll follows.
        var num = UnityEngine.Random.Range(2, 7);

        for (var i = 0; i < num; i++)
        {
            var powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
            var powerUp = powerUpObject.GetComponent<PowerUp>();

            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = .1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500f, 2000f);
            powerUp.SetTimeout(7f);
        }
    }
    
    private void OnDestroyed()
    {
        // The shell is deactivated, not destroyed, so transform.position is still valid for the
        // event below.
        _soundPlayer.Play("ExplosionLong", 0f);
        AnimateDestroyed();
        
        // report back to the gameEvent
        GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.ViperShell);
    }

    private IEnumerator AnimateHit(float animTime)
    {
        // Skips the flash when the colour mask component is absent.
        if (_colourMask == null)
        {
            yield break;
        }
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void AnimateHitExplosion()
    {
        // Half of all hits show no effect. The rest show 1 or 2 effects, each one of three types.
        if (Random.Range(0, 2) == 0)
        {
            return;
        }
        SpriteRenderer sprite_renderer = _spriteRenderer;
        var number_of_explosions = Random.Range(1, 3);
        for (var e = 0; e < number_of_explosions; e++)
        {
            switch (Random.Range(0, 3))
            {
                case 0:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.FireSmall, true, 1f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.Smoke2, true, 1f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(sprite_renderer, GroundExplosion.ParticleAnimationType.Smoke3, true, 1f);
                    break;
                default:
                    break;
            }
        }
    }

    private void AnimateDestroyed()
    {
        SpriteRenderer renderer = _spriteRenderer;
        // Wreckage is left at the spot where the shell was.
        GameObject shell_destroyed = Instantiate(_ShellDestroyedPrefab) as GameObject;
        shell_destroyed.transform.position = transform.position;

        for (var i = 0; i < 3; i++)
        {
            // Random point within the renderer's bounds, centred on its transform.
            var x_check = Random.Range(renderer.transform.position.x - renderer.bounds.extents.x, renderer.transform.position.x + renderer.bounds.extents.x);
            var y_check = Random.Range(renderer.transform.position.y - renderer.bounds.extents.y, renderer.transform.position.y + renderer.bounds.extents.y);

            Vector3 pos_check = new Vector3(x_check, y_check, renderer.transform.position.z);
            var prefab_go = Instantiate(_destroyedExplosionPrefab) as GameObject;
            prefab_go.transform.position = pos_check;
            ExplosionParticles particles = prefab_go.GetComponent<ExplosionParticles>();
            if (particles != null)
            {
                particles.RunAnimation("ExplosionStar4ColourCycle");
            }
        }

        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }

        if (_shadowRenderer != null)
        {
            // Hidden rather than destroyed, so the shadow object stays under the parent.
            _shadowRenderer.gameObject.SetActive(false);
        }
        // This is the shell's own object, so deactivating it also stops its Update and LateUpdate.
        _spriteRenderer.gameObject.SetActive(false);
        if (_viperControl != null)
        {
            // The controller applies one armour damage and activates the body and its shadow.
            _viperControl.ViperShellDestroyed();
        }
    }
    
}
