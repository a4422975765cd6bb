/*
 * Spawns collectible power-ups at the cannon's position for derived cannons that are hit or
 * destroyed. Awake finds the shared GameplayManager through the tagged game object, and its mode
 * flags decide what spawns. In surge mode one random power-up appears after half a second;
 * otherwise a spray of bouncing score bonuses appears. Boss-run bonuses scale with a level passed
 * in by the caller and can add one mega bonus.
 */
using DG.Tweening;
using UnityEngine;

public class BaseCannon : MonoBehaviour
{
    protected GameplayManager _gameplayManager;

    protected virtual void Awake()
    {
        // Stays null when no object carries the Game tag; DualCannon and SingleCannon call this
        // before their own setup.
        var gameGameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameGameObject != null)
        {
            _gameplayManager = gameGameObject.GetComponent<GameplayManager>();
        }
    }
    
    protected void GeneratePowerUpBurst()
    {
        if (_gameplayManager.IsSurgeMode)
        {
            // Surge mode gets a single power-up after a 0.5 s delay; every other mode gets the
            // immediate bonus spray.
            DOVirtual.DelayedCall(0.5f, GenerateSurgePowerUp);
        }
        else
        {
            GenerateBouncingBonus();
        }
    }
    
    private void GenerateBouncingBonus()
    {
        // Integer Random.Range excludes its upper bound, so this spawns 5 to 7 bonuses.
        var bonusCount = Random.Range(5, 8);
        for (var i = 0; i < bonusCount; i++)
        {
            var go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            
            var powerUp = go.GetComponent<PowerUp>();
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = 0.1f;
            powerUp.SetBouncingScore200();
            powerUp.ApplyImpulse(500, 3000);
            powerUp.SetTimeout(10);
        }
    }

    public void GenerateBossRunBonus(int valueLevel)
    {
        // Spawns 2 to 6 bonuses, since the integer upper bound is exclusive.
        var bonusCount = Random.Range(2, 7);
        for (var i = 0; i < bonusCount; i++)
        {
            var go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpBonus, transform.position);
            
            var powerUp = go.GetComponent<PowerUp>();
            powerUp.BouncingPowerUp = true;
            powerUp.AllowCollectionDelay = 0.1f;
            powerUp.SetBossRunBouncingScore(valueLevel);
            powerUp.ApplyImpulse(500, 2000);
            powerUp.SetTimeout(7);
        }

        //randomly create mega bonus
        if (valueLevel > 5)
        {
            // Above level 5 a mega bonus is added one time in three: only a roll of 0 out of 0, 1
            // or 2 gets past this return.
            if (Random.Range(0, 3) != 0)
            {
                return;
            }

            GenerateMegaBonus();
        }
    }

    public void GenerateMegaBonus()
    {
        var go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpMegaBonus, transform.position);

        var powerUp = go.GetComponent<PowerUp>();
        powerUp.BouncingPowerUp = true;
        powerUp.AllowCollectionDelay = 0.1f;
        powerUp.SetBouncingScore1000();
        powerUp.ApplyImpulse(500, 1000);
        powerUp.SetTimeout(10);
    }
    
    private void GenerateSurgePowerUp()
    {
        GameObject go = null;
        // Picks one of three power-up kinds with equal odds.
        switch (Random.Range(0, 3))
        {
            case 0:
                go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpEnergy, transform.position);
                break;
            
            case 1:
                go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpInvincible, transform.position);
                break;
                
            case 2:
                go = SpriteHelper.CreateGameObjectFromPrefabResource(GamePrefabs.instance.PowerUpSmartBomb, transform.position);
                break;
        }

        if (go != null)
        {
            var powerUp = go.GetComponent<PowerUp>();
            powerUp.AllowCollectionDelay = 0.5f;
            
            // Animate runs on whichever component implements IPowerUpBehaviour on the spawned
            // prefab.
            var powerUpBehaviour = powerUp.GetComponent<IPowerUpBehaviour>();
            powerUpBehaviour.Animate();
        }
    }
}
