/*
 * Plays a smart bomb animation by firing a left or right Animator trigger, then removes the whole
 * parent object when AnimationComplete is called.
 */
using HSGlobals;
using UnityEngine;

public class SmartBomb : MonoBehaviour
{
    public static class AnimatorVars
    {
        public static string Left = "SmartBombLeft";
        public static string Right = "SmartBombRight";
    }

    private Animator _animator;

    // Use this for initialization
    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Animate(GameGlobals.HorizontalDirection direction)
    {
        // Any other direction sets no trigger, so nothing plays.
        switch (direction)
        {
            case GameGlobals.HorizontalDirection.Left:
                _animator.SetTrigger(AnimatorVars.Left);
                break;
            case GameGlobals.HorizontalDirection.Right:
                _animator.SetTrigger(AnimatorVars.Right);
                break;
        }
    }

    public void AnimationComplete()
    {
        // Needs a parent; destroying it also takes this object and its siblings.
        Destroy(transform.parent.gameObject);
    }
}
