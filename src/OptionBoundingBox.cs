using UnityEngine;

//-----------------------------------------------------------------------------
//-- OptionBoundingBox - calculate bounding box of the options
//--					   for contains point tests
//--

public class OptionBoundingBox : MonoBehaviour 
{
	//-- draw bounds
	public bool		_DrawBounds = false;

	//-- getters
	//--

	//-- get the full bounds of this component
	//-- includes child components
	public Bounds bounds
    {
        // Recomputed on every read from all child sprite renderers, including any added since the
        // last read.
        get
        {
			//-- init bounds
			Bounds rc = new Bounds();
			
			//-- get all indiviual sprites
			SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
			
			//-- determine whether 1st time thru
			bool firstBounds = true;
			
			//-- iterate through sprite renderers
			foreach(SpriteRenderer renderer in spriteRenderers)
			{
				//-- only bother testing against actual sprite representations
				if (firstBounds && renderer.sprite != null)
				{
					//-- 1st first sprite bounds - set no choice
					firstBounds = false;
					// The first renderer with a sprite seeds the bounds, so the empty default
					// Bounds at the origin is not merged in.
					rc = renderer.bounds;
				}
				else if (renderer.sprite != null)
				{
					//-- add sprite bounds to existing bounds
					rc.Encapsulate(renderer.bounds.min);
					// Renderers without a sprite are skipped; if none has one, a zero-size box at
					// the origin is returned.
					rc.Encapsulate(renderer.bounds.max);
				}
			}
			
			//-- return bounds encapsulating all sprites in this object
			return rc;
		}
	}

	//-- Test - test bounds against this option
	//--
	public bool	Test(Vector3 point)
    {
		//-- get existing bounds
		Bounds testBox = this.bounds;

		//-- test point against bounds
		if (point.x >= testBox.min.x)
		if (point.x <= testBox.max.x)
		if (point.y >= testBox.min.y)
		if (point.y <= testBox.max.y)
		{
			// Only x and y are compared, so z depth is ignored; points on the edges count as
			// inside.
			return true;
		}

		//-- not in this test rectangle
		return false;
	}

	//-- monobehaviour implementation
	//--

	//-- called on 1st frame
	void Start () 
	{
	}

	//-- called once per game frame
	void Update () 
	{
	}
}
