/*
 * Hides its game object at start when the GameplayManager found by the Game tag reports the mixer
 * on; the lookup runs in Awake so Start can use it.
 */
using UnityEngine;

public class HeadingBar : MonoBehaviour
{
    private GameplayManager _gameplayManager;

    private void Awake()
    {
        // Get a reference to the Game controller.
        GameObject gamePlayControllerObject = GameObject.FindGameObjectWithTag (HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gamePlayControllerObject != null)
        {
            _gameplayManager = gamePlayControllerObject.GetComponent <GameplayManager>();
        }
    }

    private void Start()
    {
        gameObject.SetActive(!_gameplayManager.IsMixerOn);
    }
}
