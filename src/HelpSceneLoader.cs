//***********************************//
//				Using                //
//***********************************//
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using HyperSentinel.Controller;
using HyperSentinel;
using HyperSentinel.Localization;
using HSGlobals;

/// <summary>
///  A simple scene loader to instantiate
//  Help scene pages.
/// </summary>
public class HelpSceneLoader : MonoBehaviour
{
    //***********************************//
    //		Properties                  //
    //***********************************//
    public float PageFoldSpeed = 0.5f;
    /// <summary>
    /// PageTitles, Pages and PagePositions are parallel lists indexed by page number minus one.
    /// Pages.Count sets the number of pages, so the other two lists need at least that many
    /// entries.
    /// </summary>
    public List<string> PageTitles;
    public List<GameObject> Pages;
    public List<Vector2> PagePositions;
    public Color CaptionColour = ColourHelper.WhiteColour;

    //***********************************//
    //		Variables                   //
    //***********************************//
    private int _currentPage = 0;
    /// <summary>
    /// The caption and image instances for the page on screen. Both are destroyed on every page
    /// move, including the move that leaves for the title.
    /// </summary>
    private GameObject _currentCaption;
    private GameObject _currentImage;
    private MusicPlayer m_MusicPlayer;
    private ImagePrompt[] m_Prompts;
    private Bounds _sceneBounds;
    /// <summary>
    /// Stays false for 0.75 seconds after Start, so an early press cannot skip the first page.
    /// </summary>
    private bool _allowPageChange;

    //***********************************//
    //		    Methods                   //
    //***********************************//
    #region Methods

    #region MonoBehaviour

    private void Awake()
    {
        m_MusicPlayer = AudioUtils.GetMusicPlayer();
        m_Prompts = this.GetComponentsInChildren<ImagePrompt>();
    }

    // Use this for initialization
    private void Start()
    {
        m_MusicPlayer.Play("MusicTheme", 1f);

        _sceneBounds = CameraHelper.SceneCameraBounds;

        _currentPage = 1;

        _allowPageChange = false;

        SnapPrompts();

        //Display Current Page
        DisplayPage();

        // The third argument makes the delay ignore Time.timeScale, so the unlock happens after
        // 0.75 real seconds.
        DOVirtual.DelayedCall(0.75f, () =>
        {
            _allowPageChange = true;
        }, true);
    }
    #endregion

    #region Snap Prompts

    private void SnapPrompts()
    {
        if (m_Prompts == null)
            return;

        foreach (var prompt in m_Prompts)
        {
            prompt.SnapToPosition();
            prompt.Show();
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// A moves forward and B moves back. Both are ignored during a system prompt or before the
    /// unlock delay has passed.
    /// </summary>
    private void ButtonAWasPressed()
    {
        if (GameGlobals.IsSystemPromptDisplayed)
            return;

        if (_allowPageChange == false)
            return;

        MoveNextPage();

    }

    private void ButtonBWasPressed()
    {
        if (GameGlobals.IsSystemPromptDisplayed)
            return;

        if (_allowPageChange == false)
            return;

        MovePreviousPage();
    }

    private void MovePreviousPage()
    {
        //Destroy current caption and current image
        Destroy(_currentCaption);
        Destroy(_currentImage);

        ShowPreviousPage();
    }

    private void MoveNextPage()
    {
        //Destroy current caption and current image
        Destroy(_currentCaption);
        Destroy(_currentImage);

        ShowNextPage();
    }

    private void ShowPreviousPage()
    {
        // Going back from page 1 leaves for the title scene instead of wrapping around.
        if (_currentPage > 1)
        {
            _currentPage--;

            DisplayPage();
        }
        else
        {
            LoadTitleScene();
        }

    }

    private void ShowNextPage()
    {
        // With 3 pages, pressing A on page 3 loads Title.
        if (_currentPage < Pages.Count)
        {
            _currentPage++;

            DisplayPage();
        }
        else
        {
            LoadTitleScene();
        }
    }

    #endregion

    #region Scene Controls

    private void DisplayPage()
    {
        DisplayCaption();

        // The prefab index is the page number minus one, so page 1 uses element 0.
        _currentImage = Instantiate(Pages[_currentPage - 1]);
        _currentImage.transform.position = PagePositions[_currentPage - 1];

        if (_currentPage == 1)
        {
            // Only the first page image is shrunk to 0.9. Other pages keep the prefab's own scale.
            _currentImage.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }
    }

    private void DisplayCaption()
    {
        Rect rect;
        var y = 0f;
        var x = 0f;
        var scale = 2f;

        //Get Caption Text
        var caption = PageTitles[_currentPage - 1];

        //Set up Caption
        _currentCaption = Charset.Instance.GetStringAsSprite(" " + LocalizationManager.Instance.Value(caption) + " ", out rect, GameGlobals.SortingLayers.Default, GameGlobals.GameLayers.Default);
        _currentCaption.transform.localScale = new Vector3(scale, scale, scale);
        Charset.ColourCharSetSprite(_currentCaption, CaptionColour);
        Charset.AlphaCharSetSprite(_currentCaption, 1);

        //Position Caption
        x = 0;
        // Places the caption's centre so its top edge sits 20 units below the top of the scene
        // bounds. For example, extents.y 300 and rect.height 16 at scale 2 give 300 - 16 - 20 =
        // 264.
        y = _sceneBounds.extents.y - (rect.height * scale * 0.5f) - 20;
        _currentCaption.transform.position = new Vector3(x, y, 1);
    }

    private void LoadTitleScene()
    {
        SceneFader.Instance.FadeToScene("Title");
    }

    #endregion

    #endregion
}
