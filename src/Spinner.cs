/*
 * Rotates its object 180 degrees every 0.6 s while the ICannon found under its parent is alive,
 * and destroys itself once that cannon reports IsDestroyed. Each Spin schedules the next through a
 * DOVirtual delayed call, and nothing spins without a cannon.
 */
using DG.Tweening;
using UnityEngine;

public class Spinner : MonoBehaviour 
{
    private string _tweenKeyRotate = System.Guid.NewGuid().ToString();

    private ICannon _cannon;

    private void Awake()
    {
        Transform parent = transform.parent;
        _cannon = parent.GetComponentInChildren<ICannon>();
    }

    private void Start()
    {
        if (_cannon == null) return;

        Spin();
    }
    
    private void Update()
    {
        if (_cannon.IsDestroyed)
        {
            Destroy(gameObject);
        }
    }
    
    private void Spin()
    {
        if (_cannon.IsDestroyed) return;

        var _ = transform.DOBlendableRotateBy(new Vector3(0, 0, 180), 0.35f, RotateMode.LocalAxisAdd)
            .SetId(_tweenKeyRotate);

        DOVirtual.DelayedCall(0.6f, Spin, false);
    }
}
