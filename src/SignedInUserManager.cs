using UnityEngine;
using System;

// One SignedInUserManager lives in the root of each game, and listens for the game-specific user leaving the game 
public class SignedInUserManager : MonoBehaviour
{
    enum State
    {
        WaitingForControllerAttach = 0,
        WaitingForControllerRemoval,
        WaitingForControllerReAttach
    }

    State _state;

    void Awake()
    {
        // Called in Awake so plugins are loaded before any Start method runs.
        PlatformServiceManager.PluginManager.LoadPlugins();
    }

    void Start()
    {
    }

    public static void OnUserSignedOut(int id, IntPtr unused)
    {
        PlatformUser profile = PlatformUserManager.FindUserById(id);
		// SameUser always returns true, so any sign-out resets services and sends the player back
		// to the title screen.
		if (PlatformUserManager.GetActiveUser().SameUser (profile)) {
            PlatformServiceManager.Reset();
            InitialEngagementPrompt.OnUserSignedOut();
            SceneUtils.SystemPrompt("Your Profile Has Been Disconnected. You Will Be Returned To the Title Screen", "Continue", "Scenes/Title");
		}
    }

	
    // Update is called once per frame
    void Update () {	
	}
}
