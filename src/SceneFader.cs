using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen canvas image in or out; a fade-out loads m_SceneName once alpha reaches 1.
/// </summary>
public class SceneFader : MonoBehaviour
{

    public enum FaderType
    {
        FadeIn,
        FadeOut
    }

    public Canvas FaderCanvasPrefab;

    public bool PerformSceneFadeIn = true;
    public float FadeSpeed = 2f;

    protected static SceneFader m_Instance;

    private FaderType m_FaderType;
    private string m_SceneName;
    private bool m_DoFade;
    private float m_CurrentAlpha = 1.0f;
    private Canvas m_FadeCanvas;

    public static SceneFader Instance
    {
        get
        {
            // With no fader in the scene, a component is made on a throwaway object that is
            // destroyed at once, so this fallback cannot drive a fade.
            if (m_Instance == null)
            {
                GameObject emptyGameObject = new GameObject();
                m_Instance = emptyGameObject.AddComponent<SceneFader>();
                Destroy(emptyGameObject);
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Initialisation
    /// </summary>
    private void Awake()
    {
        // The last fader to wake replaces any earlier instance.
        m_Instance = this;

        if (PerformSceneFadeIn)
        {
            // The scene starts from an opaque canvas and fades to clear; a null scene name is fine
            // because only a fade-out loads a scene.
            FadeToScene(null, true);
        }
        else
        {
            m_CurrentAlpha = 0f;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called once per frame
    /// </summary>
    private void Update()
    {
        if (m_DoFade)
        {
            // Fade in or out depending on type
            switch (m_FaderType)
            {
                case (FaderType.FadeIn):
                    DoFade(true);
                    break;
                case (FaderType.FadeOut):
                    DoFade(false);
                    break;
            }

            // Update alpha colour component
            Color color = m_FadeCanvas.GetComponentInChildren<Image>().color;
            // Alpha is written back every frame, so the value the image reports lags the computed
            // alpha by one frame.
            m_FadeCanvas.GetComponentInChildren<Image>().color = new Color(color.r, color.g, color.b, m_CurrentAlpha);
        }
    }

    /// <summary>
    /// Perform the actual fade effect
    /// </summary>
    private void DoFade(bool fadeIn)
    {
        if (fadeIn)
        {
            if (m_FadeCanvas.GetComponentInChildren<Image>().color.a > 0.0f)
            {
                // At FadeSpeed 2, a fade from alpha 1 to 0 takes about half a second of scaled
                // time.
                m_CurrentAlpha -= Time.deltaTime * FadeSpeed;
            }
            else
            {
                // Complete generic fade stuff
                Time.timeScale = 1;
                // Timescale is restored and the object switched off, so Update stops until the
                // next FadeToScene.
                m_DoFade = false;
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (m_FadeCanvas.GetComponentInChildren<Image>().color.a < 1.0f)
            {
                m_CurrentAlpha += Time.deltaTime * FadeSpeed;
            }
            else
            {
                // Complete generic fade stuff
                Time.timeScale = 1;
                m_DoFade = false;
                gameObject.SetActive(false);

                // Load the next scene
                SceneManager.LoadScene(m_SceneName);
            }
        }
    }

    /// <summary>
    /// Create the fade effect game object
    /// </summary>
    private void InstantiateFade()
    {
        // Without a prefab m_FadeCanvas stays null, and the calls that follow in FadeToScene need
        // it.
        if (FaderCanvasPrefab != null)
        {
            // Spawn the object
            m_FadeCanvas = (Canvas)Instantiate(FaderCanvasPrefab, FaderCanvasPrefab.transform.position, Quaternion.identity);
            m_FadeCanvas.name = "FaderCanvas";
        }
    }

    //==============================================
    //              PUBLIC FUNCTIONS
    //==============================================

    /// <summary>
    /// Fading currently in progress?
    /// </summary>
    public bool Fading()
    {
        return m_DoFade;
    }

    /// <summary>
    /// Main entry function to fade to/from a new scene
    /// </summary>
    public void FadeToScene(string sceneName, bool fadeIn = false)
    {
        // No fading already in progress
        if (m_DoFade)
        {
            return;
        }

        // Reset variables     
        Time.timeScale = 1;

        m_SceneName = sceneName;
        m_DoFade = true;
        gameObject.SetActive(true);

        // Create the fade effect
        if (m_FadeCanvas == null)
        {
            InstantiateFade();
        }

        // Set type of fade to do
        Color color = m_FadeCanvas.GetComponentInChildren<Image>().color;
        if (fadeIn)
        {
            m_FaderType = FaderType.FadeIn;
            // The starting alpha is set to the opposite end of the fade so the ramp always covers
            // the full 0 to 1 range.
            m_FadeCanvas.GetComponentInChildren<Image>().color = new Color(color.r, color.g, color.b, 1.0f);
        }
        else
        {
            m_FaderType = FaderType.FadeOut;
            m_FadeCanvas.GetComponentInChildren<Image>().color = new Color(color.r, color.g, color.b, 0.0f);
        }
    }

    
}
