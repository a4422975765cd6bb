using UnityEngine;

/// <summary>
/// Configures cursor visibility.
/// </summary>
public class CursorConfig : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
        // Hides the cursor once at start. Nothing here shows it again.
        Cursor.visible = false;
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
