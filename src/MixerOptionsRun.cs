using UnityEngine;

using DG.Tweening;

using HyperSentinel;

using HSGlobals;

using HyperSentinel.Controller;

//------------------------------------------------------------------------------
//-- MixerOptionsRun class
//--
public class MixerOptionsRun : MonoBehaviour
{
	//--------------------------------------------------------------------
	//-- private variables

	//-- sound player
	SoundFxPlayer			m_SoundPlayer	= null;
	/// <summary>
	/// Same fields and defaults as MissionSelectOptionsRun, but this class declares no methods.
	/// </summary>
	MusicPlayer				m_MusicPlayer	= null;
	MenuSelector			m_ParentMenu	= null;
	MissionPanel			m_missionPanel	= null;


	//-- game is starting - lock out user options until ongoing process is complete
	private	bool			_gameStarting	= false;


	//--------------------------------------------------------------------
	//-- access properties

	//-- PlayGameAnimatonOscillations
	public int PlayGameAnimationOscillations = 10;

	//-- PlayGameAnimationTime
	public float PlayGameAnimationTime = 0.5f;

};
