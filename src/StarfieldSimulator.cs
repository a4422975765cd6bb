/*
 * Keeps a directional starfield drifting in changing directions. At Start, for a directional
 * ParallaxStars on the same object, a looping DOTween sequence calls ChangeParallax right away and
 * then every 7 seconds. Each call sends a new random direction to UpdateDirection.
 */
using UnityEngine;
using DG.Tweening;

public class StarfieldSimulator : MonoBehaviour {

	#region Fields

	private ParallaxStars m_Parallax;

	#endregion

	#region Monobehaviour Callbacks

	void Awake() {

		m_Parallax = this.gameObject.GetComponent<ParallaxStars>();
	}

	void Start() {

		// Only directional starfields are driven. The loop count of -1 makes the sequence repeat
		// without end.
		if (m_Parallax != null && m_Parallax.Style == ParallaxStars.LayerStyle.Directional ) {
			Sequence sequence = DOTween.Sequence();
			sequence.AppendCallback(() => { this.ChangeParallax(); } );
			sequence.AppendInterval(7f);
			sequence.SetLoops(-1, LoopType.Restart);
		}
	}

    #endregion

    #region Private Methods
    private void ChangeParallax()
    {

        if (m_Parallax == null)
        {
            return;
        }

        float xDirection = 0f;
        float yDirection = 0f;

        // Each axis gets a magnitude from 0.1 to 1 with a random sign. A roll of 1 then zeroes y
        // and a roll of 2 zeroes x, while rolls of 0 and 3 keep both, so the direction is never
        // zero.
        float left = Random.Range(-1f, -0.1f);
        float right = Random.Range(0.1f, 1f);
        xDirection = Random.Range(0, 2) == 0 ? left : right;

        float down = Random.Range(-1f, -0.1f);
        float up = Random.Range(0.1f, 1f);
        yDirection = Random.Range(0, 2) == 0 ? down : up;

        switch (Random.Range(0, 4)) {
            case 1:
                yDirection = 0;
                break;

            case 2:
                xDirection = 0;
                break;
        }

        m_Parallax.UpdateDirection(xDirection, yDirection);

    }
	#endregion
}
