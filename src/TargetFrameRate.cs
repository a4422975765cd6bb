/*
 * Applies TargetFPS to Application.targetFrameRate once, when the component wakes.
 */
using UnityEngine;

public class TargetFrameRate : MonoBehaviour {
  public int TargetFPS = 60;

  void Awake () { Application.targetFrameRate = TargetFPS; }
}
