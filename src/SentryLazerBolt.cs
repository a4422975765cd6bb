/*
 * Holds a SentinelHitAmount of 3; Start and Update do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class SentryLazerBolt : MonoBehaviour
{
	public int SentinelHitAmount = 3;
	
	private void Start()
	{
	}

	private void Update()
	{

	}
}
