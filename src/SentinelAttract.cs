/*
 * While the sibling SentinelMotion reports boosting, each frame casts one ray up and one ray down,
 * AttractDistance long, against the PowerUp and PowerUpBonus layers, and calls Attract on a hit
 * object's PowerUp or Powerdroid component.
 */
using UnityEngine;

public class SentinelAttract : MonoBehaviour {
  public float AttractDistance = 40f;

  SentinelMotion _sentinelMotion;
  int _layerRaycastMask;

  void Awake () { _sentinelMotion = GetComponent<SentinelMotion>(); }

  void Start () {
    _layerRaycastMask = LayerMask.GetMask("PowerUp", "PowerUpBonus");
  }

  void Update () {
    CheckAttract();
  }

  void CheckAttract () {
    if (!AllowAttract()) {
      return;
    }

    // Each ray returns only the nearest collider, so an item behind another in the same direction
    // is not pulled until the first one is gone.
    var upObject = CheckHitGameObject(Vector2.up);
    var downObject = CheckHitGameObject(-Vector2.up);
    // Every hit goes to both handlers, so an object carrying both components is attracted by each.
    ProcessAttractPowerUp(upObject);
    ProcessAttractPowerdroid(upObject);
    ProcessAttractPowerUp(downObject);
    ProcessAttractPowerdroid(downObject);
  }

  bool AllowAttract () {
    if (!_sentinelMotion.IsBoosting) {
      return false;
    }

    return true;
  }

  GameObject CheckHitGameObject (Vector2 direction) {
    Debug.DrawRay(transform.position, direction * AttractDistance, Color.green);
    RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, AttractDistance, _layerRaycastMask);
    if (hit && hit.collider != null) {
      return hit.collider.gameObject;
    }
    return null;
  }

  void ProcessAttractPowerUp (GameObject gameObject) {
    if (gameObject == null) {
      return;
    }

    var powerUp = gameObject.GetComponent<PowerUp>();
    if (powerUp != null) {
      powerUp.Attract();
      return;
    }
  }

  void ProcessAttractPowerdroid (GameObject gameObject) {
    if (gameObject == null) {
      return;
    }

    var powerUp = gameObject.GetComponent<Powerdroid>();
    if (powerUp != null) {
      powerUp.Attract();
      return;
    }
  }
}
