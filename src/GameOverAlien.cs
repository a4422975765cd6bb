/*
 * Scales its object up to five times its size over one second, starting on Start.
 */
using UnityEngine;
using DG.Tweening;

public class GameOverAlien : MonoBehaviour {

	// Use this for initialization
	void Start () {
		RunZoom ();
	}

	private void RunZoom(){
		transform.gameObject.transform.DOScale (new Vector3 (5,5,5), 1);
	}
}
