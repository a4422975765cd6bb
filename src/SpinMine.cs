/*
 * Drives a spike mine that spins while it moves into place, triggers its spike animation, and
 * explodes when destroyed. A manager can set HostManager and call MoveToPosition. Start builds a
 * rotation sequence for the body and shadow sprites whose first phase lasts MoveDuration and ends
 * with the AnimateSpikes trigger. OnDestroyed raises the destroyed event, tells the manager, and
 * explodes.
 */
using UnityEngine;
using DG.Tweening;


public class SpinMine : MonoBehaviour
{
	public EnemyExplosion.EnemyExplosionTypes _ExplosionType;
	
	public float MoveDuration = 1.5f;

	private SpriteRenderer _bodyRenderer;
	private SpriteRenderer _shadowRenderer;
	private SoundFxPlayer _soundPlayer;
	private Animator _animator;
	
	private Sequence _rotateSequence;

	private SpinMineManager _hostManager;
	
	private void Awake()
	{
		// find mine body and shadow from child objects
		foreach (Transform t in transform)
		{
			if (t.name == "Body")
			{
				_bodyRenderer = t.gameObject.GetComponent<SpriteRenderer>();
			}

			if (t.name == "Shadow")
			{
				_shadowRenderer = t.gameObject.GetComponent<SpriteRenderer>();
			}
		}

		_soundPlayer = AudioUtils.GetSoundFxPlayer();

		_animator = GetComponent<Animator>();
	}

	private void Start()
	{
		// Three linear full turns of MoveDuration / 3 each take 0.5 s apiece at the default 1.5.
		// They match the move time, and one slower 1.5 s turn then runs before the spike trigger.
		int rotateIterationCnt = 3;
		float duration = MoveDuration / rotateIterationCnt;
		
		_rotateSequence = DOTween.Sequence();
		_rotateSequence.Append(_bodyRenderer.transform.DOBlendableRotateBy(new Vector3(0f, 0f, 360f), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(rotateIterationCnt));
		_rotateSequence.Join(_shadowRenderer.transform.DOBlendableRotateBy(new Vector3(0f, 0f, 360f), duration, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(rotateIterationCnt));
		_rotateSequence.Append(_bodyRenderer.transform.DOBlendableRotateBy(new Vector3(0f, 0f, 360f),1.5f, RotateMode.LocalAxisAdd));
		_rotateSequence.Join(_shadowRenderer.transform.DOBlendableRotateBy(new Vector3(0f, 0f, 360f), 1.5f, RotateMode.LocalAxisAdd));
		_rotateSequence.AppendCallback(Animate);

	}

	public SpinMineManager HostManager
	{
		set { _hostManager = value; }
	}
	
	public void MoveToPosition(Vector3 position)
	{
		transform.DOMove(position, MoveDuration);
	}

	private void OnTakeDamage()
	{
	}
	
	private void OnDestroyed()
	{
		HSGlobals.GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.SpikeMine);
		if (_hostManager != null)
		{
			_hostManager.SpinMineDestroyed();
		}
		
		Explode();
	}

	private void Animate()
	{
		_animator.SetTrigger("AnimateSpikes");
	}
	

	private void Explode()
	{
		EnemyExplosion.Create(transform, _ExplosionType);
		
		// play sound
		_soundPlayer.Play("Explosion5");
		
		// The sequence is killed before the object is destroyed, so its tweens and callback never
		// act on a destroyed object.
		_rotateSequence.Kill();
		
		Destroy(gameObject);
	}
}
