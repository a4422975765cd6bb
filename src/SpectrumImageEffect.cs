/*
 * Camera image effect that passes each frame through the hidden spectrum shader with a dither
 * texture, colors and luminance settings, and can shrink the image first with an RTDownSampler.
 * The downsampler is created on first render from the camera's pixel size and the target size.
 * Update discards it whenever the screen size fields change, so the next render builds a new one
 * for the new size.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpectrumImageEffect : MonoBehaviour {

	public Texture _DitherTexture;
	public Color _MainColor;
	public Color _DitherColor;
	public float _LuminanceScale;
	public float _LuminanceBias;
	public float _LuminanceBiasThreshold;
	public float _ScreenWidth;
	public float _ScreenHeight;
	public bool _DownSample;

	private float _targetWidth;
	private float _targetHeight;

	Material _material;

	RTDownSampler _downsampler;
	Camera _camera;

	void Awake ()
	{
		_material = new Material( Shader.Find("Hidden/SpectrumShader") );
		_camera = GetComponent<Camera>();

		_targetWidth = _ScreenWidth;
		_targetHeight = _ScreenHeight;
	}

	void OnRenderImage( RenderTexture source, RenderTexture destination )
	{
		if (_downsampler == null)
		{
			_downsampler = new RTDownSampler( _camera.pixelWidth, _camera.pixelHeight, _targetWidth, _targetHeight );
		}

		_material.SetTexture( "_MainTex", source );
		_material.SetTexture( "_DitherTex", _DitherTexture );

		_material.SetColor( "_MainColor", _MainColor );
		_material.SetColor( "_DitherColor", _DitherColor );

		_material.SetFloat( "_LuminanceScale", _LuminanceScale );
		_material.SetFloat( "_LuminanceBias", _LuminanceBias );
		_material.SetFloat( "_LuminanceBiasThreshold", _LuminanceBiasThreshold );

		if (_DownSample)
		{
			RenderTexture downsample = _downsampler.DownSample( source );
			// The shader then draws the reduced texture into the full-size destination.
			Graphics.Blit( downsample, destination, _material );
		}
		else
		{
			Graphics.Blit( source, destination, _material );
		}
	}

	void Update()
	{
		if ((_targetWidth != _ScreenWidth )|| ( _targetHeight != _ScreenHeight ))
		{
			_downsampler = null;
			_targetWidth = _ScreenWidth;
			_targetHeight = _ScreenHeight;
		}
	}
}
