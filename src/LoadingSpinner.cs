using UnityEngine;

/// <summary>
/// Loading spinner.
/// </summary>
public class LoadingSpinner : MonoBehaviour
{
    private Animator _animator;
    private float _nextSpinnerCheckTime;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
    {
        _animator = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
    {
    }
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
    {
		// Refreshes while loading or saving, and otherwise at most every 2 s, so the spinner
		// clears within about 2 s after it ends.
		if(LoadSaveManager._loadingOrSaving || Time.time > _nextSpinnerCheckTime )
        {
            _nextSpinnerCheckTime = Time.time + 2;
            _animator.SetBool("LoadingOrSaving", LoadSaveManager._loadingOrSaving);
        }
	}
}
