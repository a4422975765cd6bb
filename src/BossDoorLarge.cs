/*
 * Opens the door by setting the Animator's "Open" bool to true.
 */
using UnityEngine;

using static HSGlobals.GameGlobals;

public class BossDoorLarge : MonoBehaviour {

    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }
    
    public void Animate()
    {
        _animator.SetBool("Open", true);
    }
}
