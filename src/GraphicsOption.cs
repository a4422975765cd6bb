using UnityEngine;
using System.Collections.Generic;
using HSGlobals;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Enables the enhanced mode shaders according to the player's graphics mode.
/// </summary>
public class GraphicsOption : MonoBehaviour
{
    public List<MonoBehaviour> EnhancedModeShaders;

    private void Start()
    {
        RefreshGraphicsMode();
    }

    public void RefreshGraphicsMode()
    {
        foreach (var shader in EnhancedModeShaders)
        {
            // Only Bloom entries are toggled. Other listed behaviours keep their current state.
            if(shader is Bloom)
            {
                shader.enabled = (PlayerSettingManager.Instance.Player(GameGlobals.PlayerNumber).GraphicsMode == GameGlobals.GraphicsMode.Vibrant);
            }
        }
    }
}
