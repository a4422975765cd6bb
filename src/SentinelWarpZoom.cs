/*
 * Flies a sprite along a curved two-waypoint path that ends at the sentinel's height, grows it
 * from ScaleFrom to ScaleTo, and then destroys it. Awake caches the sentinel's SentinelRender as
 * the shared instance. Start records the start position, mirrors the sprite for leftward travel
 * and starts the move and scale tweens, which both last ZoomDuration.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SentinelWarpZoom : MonoBehaviour
{
    public float ZoomDuration;
    public float XDistance;
    public HSGlobals.GameGlobals.HorizontalDirection Direction;
    public float ScaleFrom = 0.2f;
    public float ScaleTo = 1.0f;

    private SpriteRenderer _spriteRenderer;

    /// <summary>
    /// These are fractions of the total X distance and Y drop for each waypoint. Each pair sums to
    /// 1, so the last waypoint is exactly XDistance across and at the sentinel's height.
    /// </summary>
    private float[] xWaypoints = new float[] { 0.25f, 0.75f };
    private float[] yWaypoints = new float[] { 0.75f, 0.25f };

    private float _startXPos;
    private float _startYPos;
    private float _startZPos;

    void Awake()
    {
        GameObject sentinel = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Sentinel);

        if (sentinel != null)
        {
            SentinelRender.instance = sentinel.GetComponent<SentinelRender>();
        }

        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        _startXPos = transform.position.x;
        _startYPos = transform.position.y;
        _startZPos = transform.position.z;

        if (Direction == HSGlobals.GameGlobals.HorizontalDirection.Left)
        {
            _spriteRenderer.flipX = true;
        }

        DoRun();
    }

    private void DoRun()
    {
        AnimateMove();
        AnimateScale();
    }

    private void AnimateMove()
    {
        List<Vector3> waypoints = new List<Vector3>();

        float sentinelYPos = SentinelRender.instance.transform.position.y;
        float lastXPos = _startXPos;
        float lastYPos = _startYPos;
        float fixedZPos = _startZPos;
        // Example: a start y of 10 and a sentinel y of 50 give a yDistance of 40, so the waypoints
        // sit at y 40 and then 50.
        float yDistance = sentinelYPos - lastYPos;

        lastXPos += XDistance * xWaypoints[0];
        lastYPos += yDistance * yWaypoints[0];

        waypoints.Add(new Vector3(lastXPos, lastYPos, fixedZPos));

        lastXPos += XDistance * xWaypoints[1];
        lastYPos += yDistance * yWaypoints[1];

        waypoints.Add(new Vector3(lastXPos, lastYPos, fixedZPos));

        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOPath(waypoints.ToArray(), ZoomDuration, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase(Ease.Linear));
        sequence.AppendCallback(() =>
        {
            // Destruction waits only on the path; the scale tween ends at the same moment.
            Destroy(gameObject);
        });

    }

    private void AnimateScale()
    {
        transform.localScale = new Vector3(ScaleFrom, ScaleFrom, ScaleFrom);
        transform.DOScale(ScaleTo, ZoomDuration); 

    }
}
