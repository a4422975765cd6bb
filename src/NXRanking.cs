/*
 * Keeps its game object alive across scene loads; its per-frame update does nothing.
 */
using UnityEngine;

public class NXRanking : MonoBehaviour
{
	private void Awake()
	{
        DontDestroyOnLoad(gameObject);
	}
	
	private void Update()
	{
    }
}
