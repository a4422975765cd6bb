using UnityEngine;

public class MaterialSwitcher : MonoBehaviour
{
    public Material _MaterialToBeReplaced;
    public Material _MaterialToBeReplacement;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
