using UnityEngine;


/// <summary>
/// Beam effect that deletes itself when its animation raises its done event.
/// </summary>
public class BeamFx : MonoBehaviour
{
    // Use this for initialization
    void Start () {
        
    }
	
    // Update is called once per frame
    void Update () {
        
    }

    public void Animator_Done()
    {
        Destroy(gameObject);
    }
}
