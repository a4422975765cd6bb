/*
 * Looks up the game's cameras by tag and reads facts from them. Each getter searches the scene for
 * an object with one tag from GameGlobals.GameObjectTags and returns its Camera component, or null
 * when no object has the tag. SceneCameraBounds builds on the scene getter, while the aspect-ratio
 * check reads Camera.main instead.
 */
using UnityEngine;

using HSGlobals;


public class CameraHelper
{
	public CameraHelper()
	{
	}

    public static Camera GetSceneCamera()
    {
        Camera camera = null;

        GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.MainCamera);
        if (gameObject != null)
        {
            camera = gameObject.GetComponent<Camera>();
        }

        return camera;
    }

    public static Camera GetHUDCamera()
    {
        Camera camera = null;

        GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.HUD);
        if (gameObject != null)
        {
            camera = gameObject.GetComponent<Camera>();
        }

        return camera;
    }

    public static Camera GetStarfieldCamera()
    {
        Camera camera = null;

        GameObject gameObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.StarfieldCamera);
        if (gameObject != null)
        {
            camera = gameObject.GetComponent<Camera>();
        }

        return camera;
    }

    public static Bounds SceneCameraBounds
    {
        get
        {
            Camera camera = GetSceneCamera();
            if (camera != null)
            {
                return camera.OrthographicBounds();
            }

            // With no scene camera the result is an empty Bounds, centred at the origin with zero
            // size.
            return new Bounds();
        }
    }

    public static GameGlobals.CameraAspectRatio GetCameraAspectRatio()
    {
        // Each threshold sits below its ratio: 16:9 is about 1.778 and 3:2 is 1.5. So 1.6 yields
        // Aspect3_2, and 1.333 (4:3) falls through to the default.
        if (Camera.main.aspect >= 1.7)
        {
            return GameGlobals.CameraAspectRatio.Aspect16_9;
        }
        else if (Camera.main.aspect >= 1.5)
        {
            return GameGlobals.CameraAspectRatio.Aspect3_2;
        }

        return GameGlobals.CameraAspectRatio.Aspect4_3;
    }
}
