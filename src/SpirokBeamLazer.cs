/*
 * Slides a beam emitter to the top or bottom edge of the Spirok body and fires its plasma bolt
 * when it arrives. Activate is a coroutine and must be run with StartCoroutine; the delay, sound,
 * placement and firing happen in that order.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SpirokBeamLazer : MonoBehaviour {

	public enum SpirokBeamPosition
	{
		Top, Bottom
	}

	private SoundFxPlayer _soundPlayer;
	private SpirokControl _spirokControl;
	private EnemyPlasmaBolt _plasmaBolt;

	private SpirokBeamPosition _beamPosition;

	// Use this for initialization
	void Awake () {
		this._soundPlayer = AudioUtils.GetSoundFxPlayer();
		this._spirokControl = GameObject.FindObjectOfType<SpirokControl>();

		// The bolt is looked up from a child named PlasmaBolt.
		Transform boltObject = transform.Find("PlasmaBolt");
		if (boltObject != null) {
			this._plasmaBolt = boltObject.GetComponent<EnemyPlasmaBolt> ();
		}
	}

    public IEnumerator Activate(float afterDelay, SpirokBeamPosition beamPosition)
    {
        yield return new WaitForSeconds(afterDelay);

        this._soundPlayer.Play("BeamEngage", 0f);

        _beamPosition = beamPosition;

        Vector3 moveTo = new Vector3();
        float rotation = 0f;
		GameObject spirokBody = this._spirokControl.Body;
		SpriteRenderer bodyRenderer = spirokBody.GetComponent<SpriteRenderer>();

		switch (this._beamPosition) {
			case SpirokBeamPosition.Top:
				// extents.y is half the body sprite's height, so Top sits on its upper edge facing
				// 90 degrees, and Bottom mirrors it at 270.
				moveTo = new Vector3(0f, bodyRenderer.bounds.extents.y, 0f);
				rotation = 90f;

				break;

			case SpirokBeamPosition.Bottom:
				moveTo = new Vector3(0f, -bodyRenderer.bounds.extents.y, 0f);
				rotation = 270f;

				break;
		}


		this.transform.localRotation = Quaternion.Euler (new Vector3(0f, 0f, rotation));
		// The bolt fires only after the 3-second local move completes.
		this.transform.DOLocalMove (moveTo, 3f).OnComplete (() => {
			this._plasmaBolt.Activate();
		});

    }
}
