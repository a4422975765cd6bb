/*
 * Declares a MonoBehaviour component with no fields or methods of its own.
 */
using UnityEngine;

namespace HyperSentinel.Mixer
{
	public class MixerSurvival : MonoBehaviour
	{
	}
}
