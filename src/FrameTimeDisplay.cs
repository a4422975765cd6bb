using UnityEngine;
using UnityEngine.UI;
using HSGlobals;

/// <summary>
/// Changes the color of the image if the frame time exceeds a given threshold.
/// </summary>
public class FrameTimeDisplay : MonoBehaviour
{
    private float deltaTime;
    private float lastTime;
    private Image _image;

    private void Awake()
    {
        _image = GetComponent<Image>();
        // With the icon turned off the image is hidden and released, so Update stops early from
        // then on.
        if (GameGlobals.ShowFrameDropIcon == false && _image)
        {
            _image.enabled = false;
            _image = null;
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
	{
        if(_image == null)
        {
            return;
        }

        float currentTime = Time.time;
        float desiredFPS = 60f;
        float desiredFPSFrameTime = 1f / desiredFPS;
        // Turns red when the smoothed frame time exceeds 1/60 s plus 10%, about 18.3 ms.
        float threshold = desiredFPSFrameTime / 10f;

        float delta = currentTime - lastTime;
        lastTime = currentTime;

		if (Time.smoothDeltaTime <= desiredFPSFrameTime + threshold)
		{
            _image.color = Color.white;
        }
		else
		{
			_image.color = Color.red;
		}
    }
}
