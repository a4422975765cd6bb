using UnityEngine;

/// <summary>
/// Marker component; its child transforms are the local enemy positions of one shape.
/// </summary>
public class FormationPattern : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}

	// Update is called once per frame
	private void Update () {
	}
}
