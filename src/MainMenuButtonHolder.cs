using UnityEngine;

/// <summary>
/// Places the button holder at a fixed local y.
/// </summary>
public class MainMenuButtonHolder : MonoBehaviour {
	
	public float YPosForAndroid;		// y pos to use on android
	public float YPosForPCMAC;			// y pos to use for PC/Mac
	
	// Use this for initialization
	void Start () {
	
		// Only YPosForAndroid is applied; x and z are copied from the world position into
		// localPosition.
		transform.localPosition = new Vector3(transform.position.x, YPosForAndroid, transform.position.z);
	}
}
