/*
 * A pooled thrust-trail effect whose active state means in use. Run starts the animation and
 * sometimes plays the sound. The animation's completion event returns it to the pool by resetting
 * the trigger and deactivating the object.
 */
using UnityEngine;

public class ThrustTrailFX : MonoBehaviour , IPoolableGameObject
{
    private Animator _animator;
    private AudioSource _trailSoundFx;

	#region IPoolableGameObject

    public bool IsAvailable
    {
        get
        {
            return !gameObject.activeSelf;
        }
    }

    public void ResetForPool()
    {
        _animator.ResetTrigger("Start");
        gameObject.SetActive(false);
    }

    public void RetrieveFromPool()
    {
        gameObject.SetActive(true);
    }

    #endregion

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _trailSoundFx = GetComponent<AudioSource>();
    }

    void Update()
    {
    }

    public void Run()
    {
        _animator.SetTrigger("Start");

        // The integer Range excludes 5, so the chance is 1 in 5.
        if (Random.Range(0 ,5) == 0)
        {
            _trailSoundFx.Play();
        }
    }

    public void Animator_Complete()
    {
        ResetForPool();
    }
}
