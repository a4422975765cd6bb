/*
 * Spawns an explosion prefab through Create and picks its animation from the chosen type. Create
 * sets explosionType right after Instantiate, and Start, which Unity runs later before the first
 * frame update, sees that value and fires the matching Animator trigger; Animator_Done destroys
 * the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnemyExplosion : MonoBehaviour
{
    public enum EnemyExplosionTypes
    {
        None,
        Star,
        StarRed,
        Circle,
        Fire,
        StarAlien,
        ShieldGrind,
        PurpleBlast,
    }

    private Animator _animator;
    private string[] _names;
    
    public EnemyExplosionTypes explosionType { get; set; }


    public static EnemyExplosion Create(Transform transform, EnemyExplosionTypes explosionType)
    {
        GameObject explosionPrefab = GamePrefabs.instance.EnemyExplosionPrefab;
        GameObject go = Instantiate(explosionPrefab, transform.position, transform.rotation) as GameObject;
        EnemyExplosion enemyexplosion = go.GetComponent<EnemyExplosion>();
        enemyexplosion.explosionType = explosionType;

        return enemyexplosion;
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        _names = Enum.GetNames(typeof(EnemyExplosionTypes));
        
        // None fires no trigger. Otherwise the enum's default values 0 to 7 index the sorted name
        // array, so Circle (3) fires the trigger "Circle".
        if (explosionType != EnemyExplosionTypes.None)
        {
            // Setting AnimationName
            _animator.SetTrigger(_names[(int) explosionType]);
        }
    }

    public void Animator_Done()
    {
        Destroy(gameObject);
    }
}
