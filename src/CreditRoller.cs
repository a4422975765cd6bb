/*
 * Scrolls the credits roller upward and stops it at a computed height. Start stacks every tagged
 * credits element vertically through AlignChildren and keeps the absolute value of the returned
 * bottom position as the stop height. Update then moves the roller up each frame at the current
 * speed until its local y reaches that height. SpeedButtonIsPressed raises the speed for one frame
 * only, because Update resets the speed to the default after each move. The input source therefore
 * has to call it every frame to keep the fast scroll going.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CreditRoller : MonoBehaviour
{
    public float defaultScrollSpeed = 1f;
    public float highScrollSpeed = 2f;
    public float maxYWorldPosition = 500f;
    private float _currentSpeed = 1f;

    private Camera _camera;
    private GameObject _roller;
    private RectTransform _rollerRect;
    private float _maxYScreenPosition;


    private void Awake()
    {
        _camera = CameraHelper.GetSceneCamera();
        _roller = GameObject.Find("Roller");

        if (_roller != null)
        {
            _rollerRect = _roller.GetComponent<RectTransform>();
        }
    }

    private void Start()
    {
        float maxYScreenPosition = AlignChildren();
        // The layout runs downward from the first element, so the result is negative or zero; Abs
        // turns it into the positive height the roller must climb.
        _maxYScreenPosition = Mathf.Abs(maxYScreenPosition);
        _currentSpeed = defaultScrollSpeed;
    }

    public void SpeedButtonIsPressed()
    {
        _currentSpeed = highScrollSpeed;
    }

    private void Update()
    {
        if (_roller == null)
        {
            return;
        }

        if (_rollerRect == null)
        {
            return;
        }

        // Scrolling stops for good once this height is reached, because nothing lowers the roller
        // again.
        if (_rollerRect.localPosition.y >= _maxYScreenPosition)
        {
            return;
        }

        // Speed is in units per second because it is scaled by the frame time.
        _roller.transform.Translate(Vector3.up * Time.deltaTime * _currentSpeed);

        _currentSpeed = defaultScrollSpeed;
    }

    private float AlignChildren()
    {
        GameObject[] allGameObjects = GameObject.FindGameObjectsWithTag(HSGlobals.GameGlobals.GameObjectTags.CreditsSizedElement);

        // GetUpperBound(0) is length minus one, so zero or one tagged elements give a stop height
        // of 0 and no layout is done.
        if (allGameObjects.GetUpperBound(0) <= 0)
        {
            return 0f;
        }

        // Order elements first by their hierarchical position
        System.Collections.Generic.List<GameObject> orderedGameObjects = OrderByPosition(allGameObjects);

        // Align each child
        int totalElements = orderedGameObjects.Count;

        // The first element
        RectTransform firstRectTransform = orderedGameObjects[0].GetComponent<RectTransform>();

        // The next element starts below the first one, at its scaled preferred height plus a 50
        // gap. A first element at y 0 with height 100 and scale 1 gives -150.
        float maxYScreenPosition = firstRectTransform.localPosition.y -
                                    (LayoutUtility.GetPreferredHeight(firstRectTransform)*firstRectTransform.localScale.y +
                                        50f);

        for (int i = 1; i < totalElements; i++)
        {
            GameObject gameObject = orderedGameObjects[i];

            float xPosition = gameObject.transform.localPosition.x;

            // Logo elements adds extra space at the end
            if (i == (totalElements-1))
            {
                // The final element is pushed down a further 500 before it is placed.
                maxYScreenPosition -= 500f;
            }

            // Only y is set; x is kept. Assigning a Vector2 makes local z 0.
            gameObject.transform.localPosition = new Vector2(xPosition, maxYScreenPosition);

            RectTransform gameObjectRectTransform = orderedGameObjects[i].GetComponent<RectTransform>();

            // Position for the next element
            Transform nameListTransform = gameObjectRectTransform.Find("NameList");

            if (nameListTransform != null)
            {
                firstRectTransform = nameListTransform.GetComponent<RectTransform>();
            }
            else
            {
                firstRectTransform = gameObjectRectTransform;
            }

            float preferredHeight = LayoutUtility.GetPreferredHeight(firstRectTransform);
            // Later elements get a 25 gap. An element placed at -150 with height 40 moves the next
            // slot to -215.
            maxYScreenPosition -= (preferredHeight*firstRectTransform.localScale.y +25f);
        }

        return maxYScreenPosition;
    }

    /// <summary>
    /// Sorts by world y, highest first, so the top element on screen is laid out first whatever its
    /// place in the hierarchy.
    /// </summary>
    private System.Collections.Generic.List<GameObject> OrderByPosition(GameObject[] gameObjects)
    {
       System.Collections.Generic.List<GameObject> disorderedRects =
                    new System.Collections.Generic.List<GameObject>(gameObjects);

        var orderedElements = from element in disorderedRects
                                orderby element.GetComponent<RectTransform>().position.y descending
                                select element;

        return orderedElements.ToList<GameObject>();
    }
}
