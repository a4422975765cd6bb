/*
 * A pooled projectile that lives for LifeSpan seconds after Fire, hits the first Alienoid or
 * Armour its trigger touches, and then sets the "Detonate" animator trigger. IsAvailable treats an
 * inactive object as free, RetrieveFromPool activates it, and ResetForPool rebuilds its sprite and
 * deactivates it; DetroyAnimComplete leads back into ResetForPool.
 */
using UnityEngine;

public class ArcStreamerLazer : MonoBehaviour, IPoolableGameObject
{
    public float LifeSpan = 1;

    public Texture2D LazerSprite;

    private Animator _animator;
    private SpriteRenderer _renderer;
    /// <summary>
    /// Zero means not fired; Fire stores an absolute expiry, e.g. Time.time 12 with LifeSpan 1
    /// gives 13.
    /// </summary>
    private float _timeToDie = 0;

    public bool IsAvailable
    {
        get { return gameObject.activeSelf == false; }
    }

    public void ResetForPool()
    {
        // With either missing it returns early, so the object stays active and IsAvailable stays
        // false.
        if (_renderer == null || LazerSprite == null)
        {
            Debug.Log("ArcStreamerLazer has no renderer or LazerSprite set");
            return;
        }

        _timeToDie = 0;

        var newSprite = SpriteHelper.CreateSpriteFromTexture(this.LazerSprite); // we need a new unique sprite becouse we manipulate the pixels per unit in the inspector
        _renderer.sprite = newSprite;
        _renderer.transform.localScale = new Vector3(1, 1, 1);

        gameObject.SetActive(false);
    }

    public void RetrieveFromPool()
    {
        gameObject.SetActive(true);
    }

    public void Fire()
    {
        _timeToDie = Time.time + LifeSpan;
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Once expired, DestroyLazer sets the trigger on every frame until ResetForPool sets the
        // expiry back to zero.
        if (_timeToDie != 0)
        {
            if (Time.time > _timeToDie)
                DestroyLazer();
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Alienoid is checked first, so a collider carrying both components is handled only as an
        // Alienoid.
        var oAlienoid = col.gameObject.GetComponent<Alienoid>();
        if (oAlienoid != null)
        {
            ProcessAlienoidObject(oAlienoid);
            return;
        }
        var oArmour = col.gameObject.GetComponent<Armour>();
        if (oArmour != null)
        {
            ProcessArmourObject(oArmour, true);
            return;
        }
    }

    private void ProcessArmourObject(Armour armourObject, bool alwaysDestroyLazerNow = false)
    {
        armourObject.TakeDamage(1);
        if (armourObject.destroyed || alwaysDestroyLazerNow)
            DestroyLazer();
        else
        {
            DestroyLazer();
        }
    }

    private void ProcessAlienoidObject(Alienoid alienoid)
    {
        alienoid.Hit();
        DestroyLazer();
    }

    private void DestroyLazer()
    {
        _animator.SetTrigger("Detonate");
    }

    private void DetroyAnimComplete()
    {
        ResetForPool();
    }
}
