/*
 * Shrinks a render texture in halving steps through a chain of point-filtered render textures that
 * ends in one texture at the target size. The chain is built on first use, and each blit reads the
 * previous texture, so the last texture holds the result.
 */
using UnityEngine;

public class RTDownSampler {

	public float ratio { get; set; }

	float _targetWidth;
	float _targetHeight;

	float _sourceWidth;
	float _sourceHeight;

	RenderTexture[] _renderTextures;

	public RTDownSampler( float sourceWidth, float sourceHeight, float targetWidth, float targetHeight )
	{
		_sourceWidth = sourceWidth;
		_sourceHeight = sourceHeight;

		_targetHeight = targetHeight;
		_targetWidth = targetWidth;
	}

	float ToNearest( float x )
	{
		// Rounds down to a power of two, so 1000 gives 512 and 1024 stays 1024.
		return Mathf.Pow( 2, Mathf.Floor( Mathf.Log( x ) / Mathf.Log( 2 ) ) );
	}

	void CreateRenderTextures()
	{
		// A zero target size leaves the array null, so DownSample returns the source unchanged and
		// tries to build the chain again on its next call.
		if (_targetWidth == 0 || _targetHeight == 0) return;

		int count = 0;

		float sourceWidth = ToNearest( _sourceWidth );
		float sourceHeight = ToNearest( _sourceHeight );

		float width = Mathf.Max( sourceWidth, sourceHeight );
		float height = Mathf.Max( _targetWidth, _targetHeight );

		ratio = width / height;

		// For example, a 1920x1080 source rounds to 1024x1024 with a target 320 wide; 512 still
		// reaches 320, so count is 1, but 256 does not. The chain is then one 1024x1024 texture
		// followed by the target-size one.
		while (true)
		{
			float newWidth = Mathf.Floor( width / 2 );

			if (newWidth < height) break;

			count++;
			width = newWidth;
		}

		_renderTextures = new RenderTexture[count + 1];

		for (int i = 0; i < count; i++)
		{
			_renderTextures[i] = new RenderTexture( (int)sourceWidth, (int)sourceHeight, 32 );
			_renderTextures[i].filterMode = FilterMode.Point;
			sourceWidth /= 2;
			sourceHeight /= 2;
		}

		_renderTextures[count] = new RenderTexture( (int)_targetWidth, (int)_targetHeight, 32 );
		_renderTextures[count].filterMode = FilterMode.Point;
	}

	public RenderTexture DownSample( RenderTexture source )
	{
		if (_renderTextures == null)
		{
			CreateRenderTextures();
		}

		if (_renderTextures != null && _renderTextures.Length > 0)
		{
			Graphics.Blit( source, _renderTextures[0] );

			for (int i = 1; i < _renderTextures.Length; i++)
			{
				Graphics.Blit( _renderTextures[i - 1], _renderTextures[i] );
			}

			return _renderTextures[_renderTextures.Length - 1];
		}

		return source;
	}
}
