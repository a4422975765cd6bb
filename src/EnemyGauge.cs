/*
 * Shows a floating bar for the owning object: a separate gauge object is created from GaugePrefab
 * in Awake, hidden in Start, and shown by Display with the bar sized from a percentage. The owner
 * is expected to call UpdatePosition every frame to keep it above itself and Destroy to remove it,
 * because the instance is not parented to the owner. DisplayDuration seconds after the last
 * Display, the gauge fades to InactiveAlpha but stays active.
 */
using UnityEngine;

public class EnemyGauge : MonoBehaviour 
{
    public GameObject GaugePrefab;

	public float DisplayDuration = 2.5f;
	public float InactiveAlpha = 0.25f;

    private GameObject _gaugeObject;
    private GameObject _gaugeBar;
    private SpriteRenderer _gaugeRenderer;

    private Bounds _sourceObjectBounds;

    /// <summary>
    /// Time of the last Display; 0 means no fade is pending.
    /// </summary>
    private float _displayTime;

    private bool HasDisplayTimeElapsed
    {
        get
        {
            if (_displayTime == 0)
                return false;

            if (Time.time - _displayTime > DisplayDuration)
                return true;

            return false;
        }
    }

    private void Awake()
    {
        _gaugeObject = Instantiate(GaugePrefab) as GameObject;
        _gaugeRenderer = _gaugeObject.GetComponent<SpriteRenderer>();

        foreach (Transform t in _gaugeObject.transform)
        {
            if (t.name == "EnemyGaugeBar")
                _gaugeBar = t.gameObject;
        }
    }

    private void Start()
    {
        _gaugeObject.SetActive(false);
    }

    private void Update()
    {
        if (_gaugeObject == null)
            return;

        if (_displayTime == 0)
            return;

        if (HasDisplayTimeElapsed)
        {
            SpriteHelper.SetAlpha(_gaugeRenderer, InactiveAlpha);
            _displayTime = 0;
        }
    }

    public void UpdatePosition(Vector3 sourceObjectPosition)
    {
        if (_gaugeObject == null)
            return;

        if (_gaugeRenderer == null)
            return;

		// Shifts the gauge left by half its width and places it above the top edge of the bounds
		// last passed to Display, with a 3-unit gap.
		float x = sourceObjectPosition.x - (_gaugeRenderer).bounds.extents.x;
        float y = sourceObjectPosition.y + _sourceObjectBounds.extents.y + (_gaugeRenderer).bounds.extents.y + 3;

        _gaugeObject.transform.position = new Vector3(x, y);
    }

    public void Display(Bounds sourceObjectBounds, float barPercent)
    {
        if (_gaugeObject == null)
            return;

        _gaugeObject.SetActive(true);

        DrawGaugeBar(barPercent);

        _sourceObjectBounds = sourceObjectBounds;
		_displayTime = Time.time;        
    }

    public void Destroy()
    {
        Destroy(_gaugeObject);
    }

	private void DrawGaugeBar(float percent) 
	{ 
        if (_gaugeBar == null)
            return;

        float maxWidth = _gaugeRenderer.bounds.size.x;
        // The bar shrinks as the percentage rises: with a 40-unit wide gauge, 75 gives 40 − 30 =
        // 10 and 100 gives 0. The result is applied as a local x scale.
        float width = maxWidth - (maxWidth * (percent / 100f));

		_gaugeBar.transform.localScale = new Vector3(width, 1);
        SpriteHelper.SetAlpha(_gaugeRenderer, 1);
	}
}
