/*
 * Spawns shock wave prefab instances at given positions. The static entry point finds a manager in
 * the scene and does nothing when there is none or when no prefab is assigned.
 */
using UnityEngine;

public class ShockWaveManager : MonoBehaviour {
	
	public GameObject _ShockWavePrefab;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public static void CreateShockWave(Vector3 position)
    {
        ShockWaveManager manager = FindObjectOfType<ShockWaveManager>();
        if (manager)
        {
            manager.InstantiateShockWave(position);
        }
    }

    public void InstantiateShockWave(Vector3 position)
    {
        if (!_ShockWavePrefab) return;

        GameObject shockWave = GameObject.Instantiate(_ShockWavePrefab) as GameObject;
        shockWave.transform.position = position;
    }
}
