/*
 * Drives a sprite's shock wave material over a set duration, sending normalized time and tuning
 * values to the shader every frame. Once time passes 1, the object is destroyed, or in test mode
 * the wave restarts from zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShockWave : MonoBehaviour
{
    public float _Duration;
    public float _BandSize;
    public float _DeformationMultiplier;
    public float _DeformationPower;
    public float _SaturationMultiplier;
    public bool _TestMode;

    private Material _material;
    private SpriteRenderer _sprite;
    private float _startTime;

    // Use this for initialization
    void Start()
    {
        _startTime = Time.time;
        _sprite = GetComponent<SpriteRenderer>();
        _material = _sprite.material;
    }

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // t runs from 0 at start to 1 after _Duration seconds; for example, one second into a
        // four-second wave gives 0.25.
        float t = (Time.time - _startTime) / _Duration;

        if (t > 1)
        {
            if (_TestMode)
            {
                _startTime = Time.time;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        Debug.Log(_sprite.bounds.size.x);

        // The third value is half the sprite's world width.
        _material.SetVector("_Params0", new Vector4(t, _BandSize, _sprite.bounds.size.x * 0.5f, _DeformationMultiplier));
        _material.SetVector("_Params1", new Vector4(_DeformationPower, _SaturationMultiplier, 0, 0));
    }
}
