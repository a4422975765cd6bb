using UnityEngine;


public class SaucerDoors : MonoBehaviour
{
    public Sprite OpenDoorsImage;
    private SpriteRenderer _renderer;

    /// <summary>
    /// Does nothing if the object has no sprite renderer or no open image is assigned.
    /// </summary>
    public void Open()
    {
        if (_renderer == null)
            return;

        if (OpenDoorsImage == null)
            return;

        _renderer.sprite = OpenDoorsImage;
    }

    // Use this for initialization
    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
    }
    
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }
}
