/*
 * Provides a lazily created shared instance that carries a default scene ID, a run-in-background
 * flag defaulting to true, and a map from group names to scene names.
 */
using System.Collections.Generic;
using UnityEngine;

internal class MixerInteractiveHelper
{
	internal string defaultSceneID;
	internal bool runInBackgroundIfInteractive = true;
	internal Dictionary<string, string> groupSceneMapping = new Dictionary<string, string>();

	private static MixerInteractiveHelper _singletonInstance;

	internal static MixerInteractiveHelper SingletonInstance
	{
		get
		{
			if (_singletonInstance == null)
			{
				_singletonInstance = new MixerInteractiveHelper();
			}

			return _singletonInstance;
		}
	}
}
