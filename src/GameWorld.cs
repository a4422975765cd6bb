/*
 * Works out the playable rectangle of the level and, when the needed objects exist, shapes an
 * EdgeCollider2D around it. Awake registers the static instance and finds the two boundary objects
 * by name. Start runs after Awake and derives minBounds and maxBounds from child positions. It
 * then builds the collider, which reads those bounds, so their order matters.
 */
using UnityEngine;

public class GameWorld : MonoBehaviour
{
    public float VerticalBounds;

    public float HorizontalBoundsOffset;

    public float EdgeColliderVerticalOffset;

	private EdgeCollider2D _edgeCollider;
	private Transform _leftBoundary;
	private Transform _rightBoundary;

	public static GameWorld instance { get; set; }

	public Vector2 minBounds { get; private set; }

    public Vector2 maxBounds { get; private set; }

    public float width => maxBounds.x - minBounds.x;

    public float height => maxBounds.y - minBounds.y;

    public bool UseWorldWrap = true;
    
    void Awake()
    {
        instance = this;

        _edgeCollider = GetComponent<EdgeCollider2D>();

        var leftBounds = GameObject.Find("LevelBoundaryLeft");
        if (leftBounds!=null)
        {
			_leftBoundary = leftBounds.transform;        	
        }

        var rightBounds = GameObject.Find("LevelBoundaryRight");
        if (rightBounds!=null)
        {
			_rightBoundary = rightBounds.transform;
        }

    }

    void Start ()
    {
		var min = Vector2.zero;
		var max = Vector2.zero;
	
		//calculate the max/min coordinates of the level
	    for (var i = 0; i < transform.childCount; i++)
        {
		    // Min and max start at zero, so the origin is always inside the bounds: children at x
		    // 10 and 50 give min.x 0 and max.x 50 before the offset.
		    min = Vector2.Min(min, transform.GetChild(i).position);
    		max = Vector2.Max(max, transform.GetChild(i).position);
		}

        min.x -= HorizontalBoundsOffset;
		max.x += HorizontalBoundsOffset;

		// The vertical range ignores child positions and is fixed at plus or minus VerticalBounds.
		min.y = -VerticalBounds;
		max.y = VerticalBounds;

		minBounds = min;
		maxBounds = max;
        
    	BuildEdgeCollider();
    }

    private void BuildEdgeCollider()
    {
        // If any piece is missing, the collider's points are left unchanged.
        if (_edgeCollider==null)
        {
            return;
        }

        if (_leftBoundary == null)
        {
            return;
        }

        if (_rightBoundary == null)
        {
            return;
        }

        // Boundary x positions are made relative to this transform because collider points are in
        // local space.
        var leftBoundaryX = _leftBoundary.position.x - transform.position.x;
        var rightBoundaryX = _rightBoundary.position.x - transform.position.x;

        // Five points, with the first repeated, close a rectangle stretched above and below the
        // bounds by EdgeColliderVerticalOffset.
        _edgeCollider.points = new[]
        {
            new Vector2(leftBoundaryX, minBounds.y - EdgeColliderVerticalOffset),
            new Vector2(rightBoundaryX, minBounds.y - EdgeColliderVerticalOffset),
            new Vector2(rightBoundaryX, maxBounds.y + EdgeColliderVerticalOffset),
            new Vector2(leftBoundaryX, maxBounds.y + EdgeColliderVerticalOffset),
            new Vector2(leftBoundaryX, minBounds.y - EdgeColliderVerticalOffset),
        };
    }
}
