/*
 * Spins the object endlessly about its local z axis, one full 360-degree turn every Speed seconds
 * at constant rate.
 */
using UnityEngine;

using DG.Tweening;

namespace HyperSentinel {
    public class Rotate : MonoBehaviour
    {
        public float Speed = 1f;

        // Use this for initialization
        private void Start()
        {
            transform.DOBlendableRotateBy(new Vector3(0f, 0f, 360f), Speed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
        }

    }
}
