using UnityEngine;
using DG.Tweening;

/// <summary>
/// COlour Cycles the SpriteRenderer component that is attached to the same object.
/// </summary>
public class ColourCycle : MonoBehaviour
{
    public bool AutoRun = true;
    public Color colour1 = ColourHelper.GreenColour;
    public Color colour2 = ColourHelper.YellowColour;
    public Color colour3 = ColourHelper.BlueColour;
    public Color colour4 = ColourHelper.OrangeColour;

    private SpriteRenderer _renderer;
    private Sequence _sequence;
    private Color _originalColour;
    private bool _isRunning;

    /// <summary>
    /// Gets a value indicating whether this instance is running.
    /// </summary>
    /// <value><c>true</c> if this instance is running; otherwise, <c>false</c>.</value>
    public bool IsRunning
    {
        get { return _isRunning; }
    }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
        _renderer = GetComponent<SpriteRenderer>();
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
        if (AutoRun == true)
        {
            RunColourCycle();
        }
    }

	/// <summary>
	/// Runs the colour cycle.
	/// </summary>
	public void RunColourCycle()
    {
        var time = 1f / 15f;
        DoRunColourCycle(time);
    }

	/// <summary>
	/// Runs the colour cycle at the given speed.
	/// </summary>
	/// <param name="step">Speed.</param>
	public void RunColourCycle(float step)
    {
        DoRunColourCycle(step);
    }

	/// <summary>
	/// Does the run colour cycle.
	/// </summary>
	/// <param name="step">Step.</param>
	public void DoRunColourCycle(float step)
    {
        // The colour is captured at each start, so starting twice without stopping makes the
        // restore colour a cycle colour, and the earlier sequence is left running.
        _originalColour = _renderer.color;
        _sequence = DOTween.Sequence();
        _sequence.Append(_renderer.DOColor(colour1, 0));
        _sequence.AppendInterval(step * 2);
        _sequence.Append(_renderer.DOColor(colour2, 0));
        _sequence.AppendInterval(step * 2);
        _sequence.Append(_renderer.DOColor(colour3, 0));
        _sequence.AppendInterval(step * 2);
        _sequence.Append(_renderer.DOColor(colour4, 0));
        _sequence.AppendInterval(step * 2);
        // -1 loops endlessly until StopColourCycle kills it.
        _sequence.SetLoops(-1);
        _isRunning = true;
    }

    /// <summary>
    /// Stops the colour cycle running.
    /// </summary>
    public void StopColourCycle()
    {
        // Killing without completing leaves the last cycled colour, which the next line replaces
        // with the saved one.
        DOTween.Kill(_sequence, false);
        _renderer.color = _originalColour;
        _isRunning = false;
    }
}
