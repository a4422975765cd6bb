/*
 * Runs a two-phase boss: first a body carrying child blasters, then a separately spawned
 * AlienoidMaster. MoveIntoView starts the blaster phase and lowers the body to y 0, after which it
 * loops side to side. Each Update checks the phase. Once every child blaster object is gone,
 * movement stops and a coroutine screams, flashes the curtains, lifts and removes the body and
 * spawns the alienoid. Once that alienoid reports destroyed and terminated, this object's armour
 * takes one point of damage and the phase becomes Destroyed. OnDestroyed notifies target tracking
 * and the event system and removes the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HSGlobals;
using DG.Tweening;

public class MechoidControl : MonoBehaviour
{
	public ExplosionEffect _destroyedExplosionEffect;
	public GameObject AlienoidMasterPrefab;
	GameplayManager _gameplayManager;
	Armour _armour;
	Sequence _moveSequence;
	BlasterControl[] _blasters;
	AlienoidMaster _alienoidMaster;
	GameObject _body;
	GameObject _shield;

	SoundFxPlayer _soundPlayer;
	CurtainRender _curtainRender;

	#region move functions

	enum MoveState
	{
		Stationary,
		MoveIntoView,
		BackAndForward,
		MoveOutOfView,
	}

	enum PhaseState
	{
		Blasters,
		Alienoid,
		Destroyed,
	}

	PhaseState _currentPhase = PhaseState.Blasters;

	#endregion

	void Awake()
    {
		_soundPlayer = AudioUtils.GetSoundFxPlayer();
		var curtainGameObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Curtains);
		if (curtainGameObject != null) { _curtainRender = curtainGameObject.GetComponentInChildren<CurtainRender>(); }

		var gameObject = GameObject.FindGameObjectWithTag(GameGlobals.GameObjectTags.Game);
		if (gameObject != null) { _gameplayManager = gameObject.GetComponent<GameplayManager>(); }
		_armour = GetComponent<Armour>();
		_blasters = GetComponentsInChildren<BlasterControl>();
		var transBody = this.transform.Find("Body");
		if (transBody != null)
		{
			_body = transBody.gameObject;
			var tranSheild = transBody.Find("Shield");
			if (tranSheild != null)
			{
				_shield = tranSheild.gameObject;
			}
		}
	}

	void Update()
	{
		CheckDestroyedState();
	}

	public void MoveIntoView()
	{
		SetNewPhaseState(PhaseState.Blasters);
		SetNewMoveState(MoveState.MoveIntoView);
	}

	void SetNewPhaseState(PhaseState newState)
	{
		switch (newState)
		{
			case PhaseState.Blasters:
				{

				}
				break;
			case PhaseState.Alienoid:
				{

				}
				break;
			case PhaseState.Destroyed:
				{

				}
				break;
		}

		_currentPhase = newState;
	}

	void SetNewMoveState(MoveState newState)
	{
		switch (newState)
		{
			case MoveState.Stationary:
				MoveStop();
				break;
			case MoveState.MoveIntoView:
				MoveToCentreLine();
				break;
			case MoveState.BackAndForward:
				MovePatternBackForward();
				break;
			case MoveState.MoveOutOfView:
				MoveStop();
				StartCoroutine(TransformToAlienoid(0.35f));
				break;
		}
	}

	void MoveStop()
	{
		// Kills only the side-to-side loop; the tween started by MoveToCentreLine is not stored
		// and keeps running.
		if (_moveSequence == null) return;

		_moveSequence.Kill();
	}

	void MoveToCentreLine()
	{
		var tween = transform.DOMoveY(0f, 4f);
		tween.OnComplete(() =>
		{
			SetNewMoveState(MoveState.BackAndForward);
		});
	}

	void MovePatternBackForward()
	{
		// After a random 0.25 to 1 s pause, the path goes 250 right, back to the start, 250 left
		// and back again. Each loop takes 14 s and repeats without end. The relative moves let it
		// blend with other tweens on the same transform.
		_moveSequence = DOTween.Sequence();
		_moveSequence.AppendInterval(Random.Range(0.25f, 1f));
		_moveSequence.Append(transform.DOBlendableLocalMoveBy(new Vector3(250f, 0f), 4f));
		_moveSequence.Append(transform.DOBlendableLocalMoveBy(new Vector3(-250f, 0f), 3f));
		_moveSequence.Append(transform.DOBlendableLocalMoveBy(new Vector3(-250f, 0f), 4f));
		_moveSequence.Append(transform.DOBlendableLocalMoveBy(new Vector3(250f, 0f), 3f));
		_moveSequence.SetLoops(-1);
	}

	IEnumerator TransformToAlienoid(float afterDelay)
	{
		// Over about 1.5 s it plays the scream, flashes the curtains green, raises the object to y
		// 250 and removes the body child. The alienoid is created at the raised position and moved
		// down to y 0 before its own movement starts.
		yield return new WaitForSeconds(afterDelay);

		_soundPlayer.Play("AlienoidScream", 0f);
		_curtainRender.AnimateGreen(10);
		yield return new WaitForSeconds(0.5f);

		transform.DOMoveY(250f, 1f);
		yield return new WaitForSeconds(1f);

		Destroy(_body.gameObject);

		var alienoidMasterObject = Instantiate(AlienoidMasterPrefab);
		if (alienoidMasterObject != null)
		{
			_alienoidMaster = alienoidMasterObject.GetComponent<AlienoidMaster>();
			_alienoidMaster.transform.position = this.transform.position;
			var tweener = _alienoidMaster.transform.DOMoveY(0, 1f);
			tweener.OnComplete(() =>
			{
				_alienoidMaster.StartMove(1f);
			});
		}
	}

	void CheckDestroyedState()
	{
		switch (_currentPhase)
		{
			case PhaseState.Blasters:
				{
					if (AllBlastersDestroyed())
					{
						// The phase is changed before the move state, so this branch does not run
						// again on the next frame.
						SetNewPhaseState(PhaseState.Alienoid);
						SetNewMoveState(MoveState.MoveOutOfView);
					}
				}
				break;
			case PhaseState.Alienoid:
				{
					if (_alienoidMaster != null && _alienoidMaster.IsDestroyed && _alienoidMaster.HasTerminated)
					{
						_armour.TakeDamage(1);

						SetNewPhaseState(PhaseState.Destroyed);
						SetNewMoveState(MoveState.Stationary);
					}
				}
				break;
		}
	}

	bool AllBlastersDestroyed()
	{
		// Destroyed blaster components compare equal to null in Unity, so the count reaches the
		// array length only when all are gone. With no blasters at all, the check is true at once.
		var count = 0;
		foreach (var blaster in _blasters)
		{
			if (blaster == null) { count++; }
		}
		return count == _blasters.GetLength(0);
	}

	void RemoveShield()
	{
		if (_shield == null) { return; }

		_shield.SetActive(false);
	}

	void OnDestroyed()
	{
		if (_gameplayManager.CurrentState == GameplayManager.GameplayState.BossBattle)
		{
			if (TargetHandler.instance != null) { TargetHandler.instance.TargetDestroyed(); }
		}

		AnimateDestroyed();
		GameGlobals.gameEvent.SendEnemyDestroyedEvent(transform.position, EntityType.MechoidControl);
	}

	void AnimateDestroyed()
	{
		// The looping sequence is killed first so it stops together with the object.
		MoveStop();
		CreateExplosion();
		Destroy(this.gameObject);
	}

	void CreateExplosion()
	{
		// The explosion is drawn at twice its scale and destroyed after half a second.
		var explosionObject = Instantiate<ExplosionEffect>(_destroyedExplosionEffect);
		explosionObject.transform.position = this.transform.position;
		explosionObject.SetScale(2f);
		explosionObject.Animate();

		DG.Tweening.DOVirtual.DelayedCall(0.5f, () =>
		{
			Object.Destroy(explosionObject.gameObject);
		});
	}
}
