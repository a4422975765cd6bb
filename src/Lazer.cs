/*
 * The sentinel's gun. Fire takes a bolt from the attached PoolBuilder, chooses the single or dual
 * sprite and trail, and offsets the spawn point by the sentinel's pitch. It then copies the gun's
 * rotation, launches the bolt and plays the shot sound. Nothing happens when the pool is empty or
 * exhausted.
 */
using UnityEngine;

public class Lazer : MonoBehaviour
{
    public LazerBolt _LazerBoltPrefab;

    public bool IsDualLazer;
    public Sprite SingleLazerSprite;
    public Sprite DualLazerSprite;

    /// <summary>
    /// Found through the Sentinel tag in Awake. Fire reads its pitch to place each bolt.
    /// </summary>
    private SentinelMotion _sentinelMotion;
    private AudioSource _lazerSound; 

    private PoolBuilder _lazerPool;

    void Awake()
    {
        GameObject gameObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Sentinel);
        if (gameObj != null)
        {
            _sentinelMotion = gameObj.GetComponent<SentinelMotion>();
        }

        _lazerPool = GetComponent<PoolBuilder>();

    }
    // Use this for initialization
    void Start()
    {
        _lazerSound = GetComponent<AudioSource>();
    }

    public void Fire(bool isDualLazer)
    {
        // A pool configured with zero objects means this gun never fires.
        if (_lazerPool._poolSize == 0)
        {
            return;
        }

        if (!_lazerPool.IsAnyAvailable)
        {
            //no lazer available i the pool, meaning the pool size was too small
            return;
        }

        // The bolt returned here was put away by ResetForPool, which restores single-trail mode.
        // The dual trail therefore has to be switched on again for each dual shot.
        GameObject lazerBoltObj = _lazerPool.GetObjectFromPool();
        if (lazerBoltObj != null)
        {
            SpriteRenderer sr = lazerBoltObj.GetComponent<SpriteRenderer>();
            if (isDualLazer)
            {
                sr.sprite = DualLazerSprite;
            }
            else
            {
                sr.sprite = SingleLazerSprite;
            }

            LazerBolt lazerBolt = lazerBoltObj.GetComponent<LazerBolt>();
            if (lazerBolt != null)
            {
                if (isDualLazer)
                {
                    lazerBolt.EnableDualLazerTrail();
                }

                Vector3 adjustedPos = new Vector3();
                // Maps a pitch of 0 to 1 and 180 to 0. A pitch of 135 gives 0.25 and shifts the
                // bolt 15 left. A pitch of 45 gives 0.75 and shifts it 15 right. A pitch of 90
                // gives 0.5 with no shift. Exactly 0 and exactly 1 also fall to no shift.
                float normalized = 1f - (_sentinelMotion.pitch / 180f);
                if (normalized > 0 && normalized <= 0.35f)
                {
                    adjustedPos = new Vector3(transform.position.x - 15f, transform.position.y, transform.position.z);
                }
                else if (normalized<1f && normalized >= 0.65f)
                {
                    adjustedPos = new Vector3(transform.position.x + 15f, transform.position.y, transform.position.z);
                }
                else
                {
                    adjustedPos = transform.position;
                }

                lazerBolt.transform.position = adjustedPos;
                // The bolt takes the gun's rotation for its look. Its velocity comes only from the
                // sentinel's direction in LazerBolt.Fire.
                lazerBolt.transform.rotation = transform.rotation;
                lazerBolt.Fire();

                _lazerSound.Play();
            }
        }
    }
}
