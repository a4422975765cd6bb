/*
 * Drives one eye of a larger enemy. While AllowFire is set, it shoots pooled lasers in random
 * directions at a fixed interval, and after Update it keeps its gauge 14 units below itself. Each
 * hit bumps the player's multiplier during boss battles, adds score, plays a sound, shows the
 * gauge and flashes a colour mask. In boss-run mode, some damage levels also scatter bonus
 * pickups. When destroyed it hides its sprite, explodes, removes the gauge and stops firing,
 * leaving the object in place.
 */
using DG.Tweening;
using HSGlobals;
using static HSGlobals.GameGlobals;
using UnityEngine;
using System.Collections;
using HyperSentinel.Controller;

public class EnergizerEye : MonoBehaviour {
    public bool AllowFire = true;
    public int HitScore = 1;
    public float _fireRate = 0.25f;
    private float _LastFireTime = 0;

    private GameplayManager _gameplayManager = null;
    private SoundFxPlayer _soundPlayer = null;
    private PoolBuilder _lazerPool = null;
    private _2dxFX_Color _colourMask = null;
    private SpriteRenderer _spriteRenderer = null;
    private Armour _armour = null;
    private EnemyGauge _enemyGauge = null;

    private bool HasLastFireTimeElapsed
    {
        get
        {
            // Zero means no shot yet, so the eye fires on its first update.
            if (_LastFireTime == 0) { return true; }

            if (Time.time - _LastFireTime > _fireRate) { return true; }

            return false;
        }
    }

    public bool IsDestroyed
    {
        get
        {
            // An eye without an Armour never reports itself destroyed.
            if (HasArmour) { return _armour.destroyed; }
            return false;
        }
    }

    public bool HasArmour
    {
        get
        {
            if (_armour == null) { return false; }
            return true;
        }
    }

    void Awake()
    {
        _soundPlayer = AudioUtils.GetSoundFxPlayer();

        _colourMask = GetComponent<_2dxFX_Color>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _armour = GetComponent<Armour>();
        _lazerPool = GetComponent<PoolBuilder>();
        _enemyGauge = GetComponent<EnemyGauge>();

        GameObject gameplayObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
        if (gameplayObject != null)
        {
            _gameplayManager = gameplayObject.GetComponent<GameplayManager>();
        }        
    }

    void Update()
    {
        if (AllowFire && HasLastFireTimeElapsed) { Fire(); }
    }

    private void LateUpdate()
    {
        if (_enemyGauge != null)
        {
            // LateUpdate runs after every Update, so the gauge follows the eye's final position
            // for the frame.
            Vector3 enemyPos = gameObject.transform.position;
            _enemyGauge.UpdatePosition(new Vector3(enemyPos.x, enemyPos.y - 14.0f, enemyPos.z));
        }
    }
    
    private void OnTakeDamage()
    {
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
        {
            PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null)
        {
            ScoreHandler.instance.UpdateScore(HitScore, false);
        }

        _soundPlayer.Play("Thud");

        if (_enemyGauge != null)
        {
            // Only the 40-unit height of these bounds is set; the centre and width stay zero.
            Bounds b = new Bounds()
            {
                size = new Vector3(0, 40.0f)
            };
            _enemyGauge.Display(b, _armour.damagePercent);
        }
        
        StartCoroutine(AnimateHit(0.2f));

        // A bonus drops at each 20 percent step below 100. At 60 percent, for example, the value
        // level is 6.
        if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100 && (_armour.damagePercent % 20) == 0)
        {
            // number of gold generated based on percentage
            GenerateBossRunBonus((int)(_armour.damagePercent * 0.1f));
        }
    }

    private void GenerateBossRunBonus(int valueLevel)
    {
        // Drops two to five pickups, since the integer Random.Range excludes its upper bound.
        int gold = UnityEngine.Random.Range(2, 6);
        for (int i = 0; i < gold; i++)        
        {
            GameObject powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            PowerUp powerUp = powerUpObject.GetComponent<PowerUp>();
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = 0.1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500.0f, 2000.0f);
            powerUp.SetTimeout(7.0f);
        }

        // Levels above 5, which come from 60 or 80 percent, get a one-in-three chance of a mega
        // bonus.
        if (valueLevel > 5 && UnityEngine.Random.Range(0, (3)) == 0)
        {
            GenerateMegaBonus();
        }
    }

    public void GenerateMegaBonus()
    {
        GameObject powerUpObject = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);
        PowerUp powerUp = powerUpObject.GetComponent<PowerUp>();
        powerUp.BouncingPowerUp = true;
        powerUp.AllowCollectionDelay = 0.1f;
        powerUp.SetBouncingScore1000();
        powerUp.ApplyImpulse(500.0f, 1000.0f);
        powerUp.SetTimeout(10.0f);
    }

    IEnumerator AnimateHit(float animTime)
    {
        if (_colourMask == null) { yield return new WaitForEndOfFrame(); }

        // The mask stays on for animTime seconds to flash the hit.
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    private void OnDestroyed()
    {
        AnimateDestroyed();

        // The object is not destroyed here; it stays in place, hidden, with firing turned off.
        AllowFire = false;
    }

    private void AnimateDestroyed()
    {
        _spriteRenderer.enabled = false;

        EnemyExplosion.Create(transform, EnemyExplosion.EnemyExplosionTypes.PurpleBlast);
        _soundPlayer.Play("Explosion9");

        if (_enemyGauge != null)
        {
            _enemyGauge.Destroy();
        }
    }

    private void Fire()
    {
        AnimateFire();
        // The time is stored even if no laser left the pool, so the next try waits a full
        // _fireRate.
        _LastFireTime = Time.time;
    }

    private void AnimateFire()
    {
        if (_lazerPool._poolSize == 0) { return; }

        if (!_lazerPool.IsAnyAvailable) { return; }

        FireLazer();
    }

    private void FireLazer()
    {
        GameObject poolableGameObject = _lazerPool.GetObjectFromPool();
        if (poolableGameObject != null)
        {
            EnemyFire fire = poolableGameObject.GetComponent<EnemyFire>();
            if (fire != null)
            {
                float yPos = this.transform.position.y;
                float xPos = this.transform.position.x;
                float zPos = this.transform.position.z;

                Vector3 fireFrom = new Vector3(xPos, yPos, zPos);
                fire.transform.position = fireFrom;
                // Each direction component is random between -1 and 1 and is passed as built, so
                // shots spread in all directions.
                fire.Fire(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)));
            }
        }
    }
}
