/*
 * A solid wall whose sprite and collider follow SwitchedOn. Start applies the initial state, and
 * each ToggleSwitchState flips it, showing the on sprite with the collider enabled or the off
 * sprite with it disabled. Every frame it also turns the collider into a disabled trigger once
 * CanCollideWithSolidObjects reports false.
 */
using UnityEngine;

public class SwitchWall : SolidObject
{
    public Sprite SwitchedOnSprite;
    public Sprite SwitchedOffSprite;

    public bool SwitchedOn = true;

    private SpriteRenderer _spriteRenderer;

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _collider = GetComponent<Collider2D>();

        GameObject gameoObj = GameObject.FindGameObjectWithTag(HSGlobals.GameGlobals.GameObjectTags.Game);
        if (gameoObj != null)
        {
            _gameplayManager = gameoObj.GetComponent<GameplayManager>();
        }
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        UpdateSwitchState();
    }
	
    // Update is called once per frame
    void Update()
    {
        CheckTurnOffCollider();
    }

     
    public override void CheckTurnOffCollider()
    {
        // tune collider if we should be stopping thing on our way through
        if (!_collider.isTrigger && !CanCollideWithSolidObjects())
        {
            _collider.isTrigger = true;
            _collider.enabled = false;
        }
    }
		

    public void ToggleSwitchState()
    {
        SwitchedOn = !SwitchedOn;
        UpdateSwitchState();
    }

	
    private void UpdateSwitchState()
    {
        // Without a SpriteRenderer, neither the sprite nor the collider is updated.
        if (_spriteRenderer == null)
            return;

        if (SwitchedOn)
        {
            _spriteRenderer.sprite = SwitchedOnSprite;
            _collider.enabled = true;
        }
        else
        {
            _spriteRenderer.sprite = SwitchedOffSprite;
            _collider.enabled = false;
        }
    }
}
