using UnityEngine;

/// <summary>
/// No behaviour of its own; it only marks the object.
/// </summary>
public class Swirl : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {    
    }
	
    // Update is called once per frame
    void Update ()
    {    
    }
}
