/*
 * Camera image effect that runs every rendered frame through the hidden C64 shader, passing the
 * source image and a minimum threshold. The screen width and height fields are copied into target
 * sizes at startup and again in Update whenever they differ.
 */
using UnityEngine;

[ExecuteInEditMode]
public class C64ImageEffect : MonoBehaviour {

	public float _ScreenWidth;
	public float _ScreenHeight;
	public float _MinThreshold = 0.1f;

	private float _targetWidth;
	private float _targetHeight;

	Material _material;

	Camera _camera;

	void Awake ()
	{
		_material = new Material( Shader.Find("Hidden/C64ImageEffect") );
		_camera = GetComponent<Camera>();

		_targetWidth = _ScreenWidth;
		_targetHeight = _ScreenHeight;
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		_material.SetTexture( "_MainTex", source );
		_material.SetFloat( "_MinThreshold", _MinThreshold );
		
		Graphics.Blit( source, destination, _material );
	}

	void Update()
	{
        if ((_targetWidth != _ScreenWidth) || (_targetHeight != _ScreenHeight))
        {
			_targetWidth = _ScreenWidth;
			_targetHeight = _ScreenHeight;
        }
	}
}
