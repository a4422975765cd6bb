/*
 * Gathers static helpers used across scenes. They load localized text for six locales and select
 * the platform's language, open or cancel the system prompt through the handler on the object
 * tagged for it, and write the gamer tag label. They also provide a recursive child lookup, a
 * distance that tolerates null objects, a component test, and a camera extension that gives the
 * orthographic view rectangle. The prompt helpers check the global displayed flag first, so
 * opening a prompt while one is shown, or cancelling when none is, does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using HyperSentinel.Localization;

public static class SceneUtils
{
    public static void LoadLocalizations()
    {
        LocalizationManager.Instance.LoadLocalizedText("en-gb");
        LocalizationManager.Instance.LoadLocalizedText("fr-fr");
        LocalizationManager.Instance.LoadLocalizedText("de-de");
        LocalizationManager.Instance.LoadLocalizedText("es-es");
        LocalizationManager.Instance.LoadLocalizedText("pt-pt");
        LocalizationManager.Instance.LoadLocalizedText("it-it");

        // The locale is chosen only after every table has loaded, and the platform code is
        // assigned exactly as returned.
        string languageCode = PlatformServiceManager.GetLanguageCode();
        LocalizationManager.Instance.CurrentLocale = languageCode;
    }


    public static void SystemPrompt(string textPrompt, string buttonPrompt, string redirectToScene = "")
    {
        if (HSGlobals.GameGlobals.IsSystemPromptDisplayed)
        {
            return;
        }

        // If the scene has no tagged prompt object, the request is dropped silently.
        GameObject system_prompt = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.SystemPrompt);
        if (system_prompt == null)
        {
            return;
        }

        SystemPromptHandler handler = system_prompt.GetComponent<SystemPromptHandler>();
        // Display raises the global displayed flag in its pause step, and that flag is what the
        // guard above and OptionSystemButton check.
        handler.Display(textPrompt, buttonPrompt, redirectToScene);

    }

    public static void CancelSystemPrompt()
    {
        if (!HSGlobals.GameGlobals.IsSystemPromptDisplayed)
        {
            return;
        }

        GameObject system_prompt = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.SystemPrompt);
        if (system_prompt != null) {

            SystemPromptHandler handler = system_prompt.GetComponent<SystemPromptHandler>();
            if (handler != null)
            {
                handler.Cancel();
            }
        }
    }

    /// <summary>
    /// Only tracks whether a sample was marked; the name passed to Mark is not stored.
    /// </summary>
    public class ProfMarker
    {
        bool bSampleBegun;

        public ProfMarker()
        {
            bSampleBegun = false;
        }

        public void Mark(string name)
        {
            bSampleBegun = true;
        }

        public void Unmark()
        {
            bSampleBegun = false;
        }
    }

    public static void RefreshGamertag(string gamerTag)
    {
        GameObject gamerTagObject = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.GamerTag);
        if (gamerTagObject == null)
        {
            return;
        }

        Text textUI = gamerTagObject.GetComponent<Text>();
        if (textUI == null)
        {
            UnityEngine.Debug.Log("GamerTagUI game object does not have a Text component.");
            return;
        }

        if (gamerTag == string.Empty)
        {
            textUI.text = string.Empty;
        }
        else
        {
            textUI.text = ">> " + gamerTag;
        }

        textUI.text = string.Empty;
    }

    /// <summary>
    /// Searches depth-first and tests t itself before its children, so searching a root for its own
    /// name returns the root; if nothing in the subtree matches, it returns null.
    /// </summary>
    public static Transform FindChildByNameRecursive(Transform t, string name)
    {
        if (t.name == name) return t;

        for (int i = 0; i < t.childCount; ++i)
        {
            Transform found = FindChildByNameRecursive(t.GetChild(i), name);

            if (found != null) return found;
        }

        return null;
    }
    
    public static float DistanceBetweenObjects(GameObject n, GameObject m)
    {
        // Returns 9999 when either object is null, so a missing object compares as far away
        // instead of throwing.
        float d = 9999f;
        if (n != null && m != null)
        {
            d = Vector3.Distance(n.transform.position, m.transform.position);
        }

        return d;
    }

    /// <summary>
    /// Works as an extension method that looks up by the runtime Type of T, so T can be an
    /// interface as well as a component class.
    /// </summary>
    public static bool HasComponent<T>(this GameObject obj)
    {
        return obj.GetComponent(typeof(T)) != null;
    }
}
 
public static class CameraExtensions
{
    //
    //  Orthographic Bounds
    //
    public static Bounds OrthographicBounds(this Camera camera)
    {
        // Width follows from the screen aspect: orthographicSize 5 on a 1920x1080 screen gives a
        // height of 10 and a width of about 17.8, centred on the camera with zero depth.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        Bounds bounds = new Bounds(
            camera.transform.position,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return bounds;
    }
}
