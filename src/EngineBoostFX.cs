/*
 * Plays an engine boost effect: the boosting setter drives the Animator's bool, and an animation
 * event calls the method that plays the boost audio.
 */
using UnityEngine;

public class EngineBoostFX : MonoBehaviour
{
    private const string BoostingProperty = "Boosting";

    public float BoostTime = 0.2f;

    private Animator _animator;
    private AudioSource _boostAudio;

    public bool boosting
    {
        set
        {
            _animator.SetBool(BoostingProperty, value);
        }
    }

    public void Animator_PlayBoostAudio()
    {
        _boostAudio.Play();
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        _boostAudio = GetComponent<AudioSource>();
    }

    void Update()
    {
        // A BoostTime of 0.2 gives speed 5, so clips run five times faster.
        _animator.speed = 1.0f / BoostTime;
    }
}
