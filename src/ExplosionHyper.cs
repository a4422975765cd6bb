using UnityEngine;

/// <summary>
/// One-shot explosion that plays when RunAnimation is called.
/// </summary>
public class ExplosionHyper : MonoBehaviour
{
    private Animator _animator;

    public void RunAnimation()
    {
        _animator.SetBool("Start", true);
    }

    /// <summary>
    /// Animation event at the end of the clip; the object removes itself.
    /// </summary>
    public void Animator_Done()
    {
        Destroy(gameObject);
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();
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
