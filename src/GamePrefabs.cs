/*
 * Holds prefab and texture references set in the inspector, and exposes them through a static
 * instance assigned in Awake.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour {
	public GameObject	EnemyExplosionPrefab;
	public GameObject	SaucerShellExplosionPrefab;
	public GameObject	WarpInBolt;
	
	public GameObject	DestroyedExplosionPrefab;
	
	public GameObject ExplosionStar4;
	public GameObject ExplosionObject;
	
	public GameObject PowerUpBonus;
	public GameObject PowerUpMegaBonus;
	public GameObject PowerUpEnergy;
	public GameObject PowerUpInvincible;
	public GameObject PowerUpSmartBomb;
	
	public Texture2D _2dxFX_Gradient;

    public static GamePrefabs instance
    {
        get;
        set;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        // instance stays null until this Awake runs; if several copies exist, the last one to wake
        // wins.
        instance = this;
    }
}
