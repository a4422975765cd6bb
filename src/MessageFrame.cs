using UnityEngine;

/// <summary>
/// Attaching this component adds no behaviour, because both Unity hooks are empty.
/// </summary>
public class MessageFrame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
