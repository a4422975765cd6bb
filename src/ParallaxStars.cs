/*
 * Builds a three-layer parallax starfield from star prefabs and scrolls it on every physics step.
 * Start reads the world bounds from the camera tagged StarfieldCamera, then fills each layer with
 * randomly placed copies of named prefabs, using the sprite mix chosen by Style. FixedUpdate moves
 * each layer at its own speed, scaled by XDirection and YDirection, and wraps any star that leaves
 * the bounds to the opposite edge. m_Origin and m_Extent are shared by placement and wrapping, and
 * ScaleStars recomputes them after rescaling the camera. UpdateDirection changes the direction
 * while the stars are running.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParallaxStars : MonoBehaviour {
    private string Sorting_Layer_1 = "Parallax1";
    private string Sorting_Layer_2 = "Parallax2";
    private string Sorting_Layer_3 = "Parallax3";

    /// <summary>
    /// These are the world-space corners of the star area, taken from the camera's viewport with a
    /// 1% inset at top and bottom. They are used both to place new stars and to wrap moving ones.
    /// </summary>
    private Vector2 m_Origin = new Vector2();
    private Vector2 m_Extent = new Vector2();
    /// <summary>
    /// There are exactly three lists, one per parallax layer, and index i lines up with
    /// m_LayerCount[i] and m_LayerSpeed[i].
    /// </summary>
    private List<GameObject>[] m_Layers = new List<GameObject>[3] { new List<GameObject>(), new List<GameObject>(), new List<GameObject>() };
    /// <summary>
    /// The build methods fill this with the star count, and m_LayerSpeed with the speed, for layers
    /// 0 to 2 in that order.
    /// </summary>
    private List<int> m_LayerCount = new List<int>();
    private List<float> m_LayerSpeed = new List<float>();

    private Camera m_Camera;
    private bool m_Hidden;

    public List<GameObject> StarObjects;
    public LayerStyle Style = LayerStyle.Gameplay;
    /// <summary>
    /// SpeedFactor is multiplied into the layer speeds only once, at build time, so changing it
    /// after Start has no effect.
    /// </summary>
    public float SpeedFactor = 1f;
    /// <summary>
    /// XDirection and YDirection multiply every layer's speed on each step; the sign sets which way
    /// stars move along that axis.
    /// </summary>
    public float XDirection = 1f;
    public float YDirection;

    /// <summary>
    /// Gets whether the Stars are Hidden
    /// </summary>
    public bool IsHidden {
        get { return m_Hidden; }
    }

    #region Unity_Methods
    /// <summary>
    /// Mono Behaviour Start Method
    /// </summary>
    private void Start() {
        // This needs an object tagged StarfieldCamera that has a Camera component, and the bounds
        // must be set before any star is placed.
        GameObject starfieldCameraObject = GameObject.FindWithTag("StarfieldCamera");
        m_Camera = starfieldCameraObject.GetComponent<Camera>();
        m_Origin = m_Camera.ViewportToWorldPoint(new Vector3(0, 0.01f));
        m_Extent = m_Camera.ViewportToWorldPoint(new Vector3(1, 0.99f));

        // Stars are created only once, here. Only the two LayerStyle values build layers, and
        // after that the stars are only moved.
        switch (Style) {
            case LayerStyle.Gameplay:
                BuildLayersGameplay();
                break;

            case LayerStyle.Directional:
                BuildLayersDirectional();
                break;
        }
    }

    /// <summary>
    /// Mono Behaviour FixedUpdate Method
    /// </summary>
    private void FixedUpdate() {
        // All three layers move each physics step, each at its own speed, which produces the
        // parallax depth.
        for (int i = 0; i < m_Layers.Length; i++) {
            MoveLayer(m_Layers[i], m_LayerSpeed[i]);
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Deactivating the object also stops FixedUpdate, so the stars stay frozen in place until
    /// ShowStars is called.
    /// </summary>
    public void HideStars() {
        gameObject.SetActive(false);
        m_Hidden = true;
    }

    public void ShowStars() {
        gameObject.SetActive(true);
        m_Hidden = false;
    }

    /// <summary>
    /// Scaling the camera transform changes the world area its viewport covers, so the bounds are
    /// read again. Any star left outside the new bounds wraps on its next move.
    /// </summary>
    public void ScaleStars(float scale) {
        m_Camera.transform.localScale = new Vector3(scale, scale, 1f);
        m_Origin = m_Camera.ViewportToWorldPoint(new Vector3(0, 0.01f));
        m_Extent = m_Camera.ViewportToWorldPoint(new Vector3(1, 0.99f));
    }

    /// <summary>
    /// The values are not range-checked here; a zero on an axis stops all movement along that axis.
    /// </summary>
    public void UpdateDirection(float xDirection, float yDirection = 0f) {
        XDirection = xDirection;
        YDirection = yDirection;
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Builds the Layers for the Directional Starfield
    /// </summary>
    private void BuildLayersDirectional() {
        // With no star prefabs the method returns before anything is added, so the count and speed
        // lists stay empty.
        if (StarObjects.Count == 0) {
            return;
        }

        // Layer 0 gets 10 stars at 220 × SpeedFactor, layer 1 gets 20 at 110, and layer 2 gets 30
        // at 40, so there are few fast stars and many slow ones.
        m_LayerCount.Add(10);
        m_LayerSpeed.Add(220 * SpeedFactor);

        m_LayerCount.Add(20);
        m_LayerSpeed.Add(110 * SpeedFactor);

        m_LayerCount.Add(30);
        m_LayerSpeed.Add(40 * SpeedFactor);


        // The layer index picks the sorting layer: 0 uses Parallax1, 1 uses Parallax2 and 2 uses
        // Parallax3.
        for (int i = 0; i <= m_LayerCount.Count - 1; i++) {
            string layerName = Sorting_Layer_1;
            switch (i) {
                case 0:
                    layerName = Sorting_Layer_1;
                    break;
                case 1:
                    layerName = Sorting_Layer_2;
                    break;
                case 2:
                    layerName = Sorting_Layer_3;
                    break;
            }

            for (int j = 0; j < m_LayerCount[i]; j++) {
                string starName = "star-dot";
                switch (i) {
                    case 0:
                        // Random.Range with int arguments excludes the maximum, so (0, 2) yields 0
                        // or 1 and each listed sprite has even odds.
                        switch (Random.Range(0, 2)) {
                            case 0:
                                starName = "star-dot-mid";
                                break;
                            case 1:
                                starName = "star-dot-big";
                                break;
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                starName = "star-dot";
                                break;
                            case 1:
                                starName = "star-dot-mid";
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 3)) {
                            case 0:
                                starName = "star-dot";
                                break;
                            case 1:
                                starName = "star-dot2";
                                break;
                            case 2:
                                starName = "star-dot3";
                                break;
                        }
                        break;
                }

                AddStar(i, starName, layerName);
            }
        }
    }

    /// <summary>
    /// Builds the Layers for the Gameplay Layers Starfield
    /// </summary>
    private void BuildLayersGameplay() {

        if (StarObjects.Count == 0) {
            return;
        }

        // The layer speeds match the directional style, but layer 2 holds 35 stars instead of 30.
        m_LayerCount.Add(10);
        m_LayerSpeed.Add(220 * SpeedFactor);

        m_LayerCount.Add(20);
        m_LayerSpeed.Add(110 * SpeedFactor);

        m_LayerCount.Add(35);
        m_LayerSpeed.Add(40 * SpeedFactor);


        for (int i = 0; i <= m_LayerCount.Count - 1; i++) {
            string layerName = Sorting_Layer_1;
            switch (i) {
                case 0:
                    layerName = Sorting_Layer_1;
                    break;
                case 1:
                    layerName = Sorting_Layer_2;
                    break;
                case 2:
                    layerName = Sorting_Layer_3;
                    break;
            }

            for (int j = 0; j < m_LayerCount[i]; j++) {
                string starName = "star-dot";
                switch (i) {
                    case 0:
                        // Range(0, 5) returns 0 to 4. Values 0 to 3 pick the four listed sprites,
                        // and 4 matches no case and keeps the default star-dot, so each of the
                        // five sprites has a 1 in 5 chance.
                        switch (Random.Range(0, 5)) {
                            case 0:
                                starName = "star-long3";
                                break;
                            case 1:
                                starName = "star-long";
                                break;
                            case 2:
                                starName = "star-long2";
                                break;
                            case 3:
                                starName = "star-dot-big";
                                break;
                        }
                        break;
                    case 1:
                        switch (Random.Range(0, 2)) {
                            case 0:
                                starName = "star-dot";
                                break;
                            case 1:
                                starName = "star-dot-mid";
                                break;
                        }
                        break;
                    case 2:
                        switch (Random.Range(0, 3)) {
                            case 0:
                                starName = "star-dot";
                                break;
                            case 1:
                                starName = "star-dot2";
                                break;
                            case 2:
                                starName = "star-dot3";
                                break;
                        }
                        break;
                }

                AddStar(i, starName, layerName);
            }
        }
    }

    /// <summary>
    /// Adds a Star from the StarOjbect list if it exists to the Game World.
    /// </summary>
    /// <param name="layer">Layer the Star is allocated to.</param>
    /// <param name="starName">Name of the Star in StarObject list.</param>
    /// <param name="sortingLayer">Another sorting mechanism</param>
    private void AddStar(int layer, string starName, string sortingLayer) {
        // The prefab name match ignores case. When no prefab has the name, the star is skipped, so
        // a layer can hold fewer stars than its count.
        GameObject starObject = StarObjects.Find(s => s.name.ToLower() == starName.ToLower());
        if (starObject != null) {

            // Random.Range with float arguments includes both ends, which spreads the stars
            // uniformly over the bounded area.
            var x = Random.Range(m_Origin.x, m_Extent.x);
            var y = Random.Range(m_Origin.y, m_Extent.y);

            var newStar = Instantiate(starObject);
            // The copy is parented to this object first, then placed in world space at z 0 with a
            // fixed local scale of 1.2.
            newStar.transform.parent = transform;
            newStar.transform.position = new Vector3(x, y, 0);
            newStar.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            newStar.layer = LayerMask.NameToLayer("StarField");

            SpriteRenderer sprite = newStar.GetComponent<SpriteRenderer>();
            sprite.sortingLayerName = sortingLayer;

            // Only stars that were actually created are added to the layer list and moved.
            m_Layers[layer].Add(newStar);
        }
    }

    /// <summary>
    /// Moves the Star sprites along the current direction
    /// </summary>
    /// <param name="layer">List to Move along the Star Layer.</param>
    /// <param name="speed">The Speed rate to Move.</param>
    private void MoveLayer(List<GameObject> layer, float speed) {
        float x;
        float y;

        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, and the cap of 1 second
        // limits any single jump. For example, speed 220, XDirection 1 and a step of 0.02 move a
        // star 4.4 units to the right.
        var deltaTime = Time.deltaTime > 1f ? 1f : Time.deltaTime;

        foreach (GameObject starObject in layer) {

            x = starObject.transform.position.x + (XDirection * speed * deltaTime);
            y = starObject.transform.position.y + (YDirection * speed * deltaTime);

            // The new position goes through the wrap step, which also resets z to 0.
            starObject.transform.position = ClampToViewport(new Vector2(x, y));
        }
    }

    /// <summary>
    /// Method checks if the Star object is outside of the viewport and
    /// moves it to the oppoisite side of the screen when true.
    /// </summary>
    /// <param name="position">Position of the Star Object</param>
    private Vector3 ClampToViewport(Vector2 position) {
        // This wraps rather than clamps, so a star past one edge reappears at the opposite edge.
        // With x bounds of -10 to 10, x = 10.5 becomes -10, while y stays unchanged if it is still
        // in range.
        float x = position.x;
        float y = position.y;

        if (x < m_Origin.x) {
            x = m_Extent.x;
        }
        if (y < m_Origin.y) {
            y = m_Extent.y;
        }
        if (x > m_Extent.x) {
            x = m_Origin.x;
        }
        if (y > m_Extent.y) {
            y = m_Origin.y;
        }

        return new Vector3(x, y, 0);
    }

    #endregion

    /// <summary>
    /// Enum to Determine Starfield Layer Styles
    /// </summary>
    public enum LayerStyle {

        /// <summary>
        /// The Style field defaults to Gameplay; Start builds no layers for any other value.
        /// </summary>
        Directional = 1,
        Gameplay = 2
    }
}
