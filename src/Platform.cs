/*
 * Wraps one platform sprite piece. Initialize names the piece, sets its sprite and sorting order,
 * and reports the sprite's rect width. Explode hands off to an Explodable on the same object when
 * one is present.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    private bool m_MasterNode;
    private Explodable m_Explodable;
    private SpriteRenderer m_SpriteRenderer;

    public bool IsMasterNode { get { return m_MasterNode; }}
    /// <summary>
    /// Stays null until Initialize runs, because the renderer is fetched there rather than in
    /// Awake.
    /// </summary>
    public SpriteRenderer Sprite { get { return m_SpriteRenderer; } }

    public void Initialize(string name, Sprite sprite, int sortingOrder, out float width)
    {
        gameObject.name = name;
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_SpriteRenderer.sortingOrder = sortingOrder;
        m_SpriteRenderer.sprite = sprite;
        width = sprite.rect.width;
    }
    
    void Awake()
    {  
        m_Explodable = GetComponent<Explodable>();
    }

    public void Explode()
    {
        if (gameObject == null)
        {
            return;
        }

        // Exploding happens only while the component is active and enabled.
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (m_Explodable != null)
        {
            m_Explodable.explode(true, true);
        }
    }
}
