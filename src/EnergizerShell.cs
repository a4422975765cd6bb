/*
 * Reacts to hits and destruction on an armoured shell enemy that reads its damage state from a
 * sibling Armour component. OnTakeDamage adds score, plays a thud, may spawn small explosions,
 * refreshes a damage gauge and flashes a colour overlay for 0.2 seconds. In boss-run mode, some
 * damage levels also scatter bouncing bonus pickups, and high levels can add a mega bonus.
 * LateUpdate keeps the gauge following the shell. OnDestroyed plays a long explosion, enables a
 * spin-out animation and raises an enemy-destroyed event.
 */
using UnityEngine;
using System;
using System.Collections;

public class EnergizerShell : MonoBehaviour {
    public int HitScore = 2;

    private GameplayManager _gameplayManager;
    private SoundFxPlayer _soundPlayer;
    private _2dxFX_Color _colourMask;
    private SpriteRenderer _spriteRenderer;
    private Armour _armour;
    private EnemyGauge _enemyGauge;

    /// <summary>
    /// Returns false when there is no Armour component instead of reading through a null reference;
    /// otherwise mirrors the armour's destroyed flag.
    /// </summary>
    public bool IsDestroyed
    {
        get
        {
            return HasArmour
                ? _armour.destroyed
                : false;
        }
    }

    public bool HasArmour
    {
        get
        {
            return _armour == null
                ? false
                : true;
        }
    }

    void Awake() {
        // Components are cached once here; the gameplay manager is found through the object tagged
        // as the game and stays null if no such object is tagged.
        _soundPlayer = AudioUtils.GetSoundFxPlayer();
        _colourMask = GetComponent<_2dxFX_Color>();
        _armour = GetComponent<Armour>();
        _enemyGauge = GetComponent<EnemyGauge>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameObject != null) {
            _gameplayManager = gameObject.GetComponent<GameplayManager>();
        }
    }

    void LateUpdate() {
        if (_enemyGauge != null) {
            var shellPosition = gameObject.transform.position;
            // Anchors the gauge 8 units left of and 10 units below the shell; LateUpdate runs
            // after the frame's Update calls, so the gauge uses the shell's final position for the
            // frame.
            _enemyGauge.UpdatePosition(new Vector3(shellPosition.x - 8.0f, shellPosition.y - 10, shellPosition.z));
        }
    }

    void OnTakeDamage() {
        if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle) {
            // During the boss battle state each hit counts as one destroyed target toward the
            // player's current multiplier.
            PlayerSettingManager.Instance.Player(HSGlobals.GameGlobals.PlayerNumber).CurrentMultiplier.TargetDestroyed(1);
        }

        if (ScoreHandler.instance != null) ScoreHandler.instance.UpdateScore(HitScore);
        _soundPlayer.Play("Thud");

        // Animate the explosion
        AnimateHitExplosion();

        // Update the guage.
        if (_enemyGauge != null) {
            // Only the size is set, 40 units tall with zero width, and the centre stays at the
            // origin; the gauge receives it together with the armour's damage percent.
            Bounds calculatedBounds = new Bounds();
            calculatedBounds.size = new Vector3(0.0f, 40.0f);
            _enemyGauge.Display(calculatedBounds, _armour.damagePercent);
        }

        // Animate the hit
        StartCoroutine(AnimateHit(0.2f));

        // There is a chance that a bonus item will be thrown out
        if (_gameplayManager.IsBossRunMode && _armour.damagePercent < 100 && (_armour.damagePercent % 20) == 0)
        {
            // The condition above passes at every multiple of 20 below 100, and the level is a
            // tenth of the percent, so 60 percent damage gives level 6 and 40 gives level 4.
            int valueLevel = (int)(_armour.damagePercent * 0.1f);
            this.GenerateBossRunBonus(valueLevel);
        }
    }

    private void GenerateBossRunBonus(int valueLevel)
    {
        // Integer Range excludes its upper bound, so two to five pickups spawn.
        int bonusCount = UnityEngine.Random.Range(2, 6);

        for (int i = 0; i < bonusCount; ++i)
        {
            // Create item.
            GameObject powerUp = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, this.transform.position);
            PowerUp powerUpTemp = powerUp.GetComponent<PowerUp>();
            // Each pickup bounces, becomes collectable after 0.1 seconds, gets a level-based
            // score, is pushed by an impulse and expires after 7 seconds.
            powerUpTemp.BouncingPowerUp = true;
            powerUpTemp.AllowCollectionDelay = 0.1f;
            powerUpTemp.SetBossRunBouncingScore(valueLevel);
            powerUpTemp.ApplyImpulse(500.0f, 2000.0f);
            powerUpTemp.SetTimeout(7.0f);
        }

        // Only levels above 5 qualify, so 60 or 80 percent damage, and then Range(0, 3) gives a
        // one-in-three chance of a mega bonus.
        if (valueLevel > 5)
        {
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                GenerateMegaBonus();
            }
        }
    }

    /// <summary>
    /// Spawns one bouncing mega bonus at the shell's position with a fixed 1000 score, a smaller
    /// second impulse value than the boss-run pickups and a 10-second timeout.
    /// </summary>
    public void GenerateMegaBonus()
    {
        // Drop 1000 mega bonus
        GameObject powerUpGameObj = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, this.transform.position);
        PowerUp powerUp = powerUpGameObj.GetComponent<PowerUp>();
        powerUp.BouncingPowerUp = true;
        powerUp.AllowCollectionDelay = 0.1f;
        powerUp.SetBouncingScore1000();
        powerUp.ApplyImpulse(500.0f, 1000.0f);
        powerUp.SetTimeout(10.0f);
    }

    IEnumerator AnimateHit(float animTime) {
        // load in a new mask
        if (_colourMask == null) {
            yield return new WaitForEndOfFrame();    //wait a frame to allow the components to first initialize
        }
        _colourMask.enabled = true;
        yield return new WaitForSeconds(animTime);
        _colourMask.enabled = false;
    }

    void AnimateHitExplosion() {
        // Half of all hits show no explosion; otherwise Range(1, 3) yields one or two effects,
        // each chosen evenly among small fire, explosion and star.
        if (UnityEngine.Random.Range(0, 2) == 0) {
            return;
        }

        var targetIn = _spriteRenderer;
        var iterationCount = UnityEngine.Random.Range(1, 3);
        for (var i = 0; i < iterationCount; ++i) {
            switch (UnityEngine.Random.Range(0, 3)) {
                case 0:
                    GroundExplosion.CreateExplosion(targetIn, GroundExplosion.ParticleAnimationType.FireSmall, true, 1.0f);
                    break;
                case 1:
                    GroundExplosion.CreateExplosion(targetIn, GroundExplosion.ParticleAnimationType.Explosion, true, 1.0f);
                    break;
                case 2:
                    GroundExplosion.CreateExplosion(targetIn, GroundExplosion.ParticleAnimationType.Star4, true, 1.0f);
                    break;
            }
        }
    }

    void OnDestroyed() {
        _soundPlayer.Play("ExplosionLong");
        AnimateDestroyed();

        // Send the destroyed event.
        HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.EnergizerShell);
    }

    void AnimateDestroyed() {
        // Start the spin to explode animation.
        var spin = GetComponent<ExplosionSpinOut>();
        // GetComponent is not null-checked here, so the shell's object needs an ExplosionSpinOut
        // component for destruction to animate.
        spin.enabled = true;
    }
}
