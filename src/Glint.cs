/*
 * Destroys its own game object whenever AnimationComplete is invoked.
 */
using UnityEngine;

public class Glint : MonoBehaviour
{    
    void AnimationComplete()
    {
        Destroy(gameObject);        
    }
}
