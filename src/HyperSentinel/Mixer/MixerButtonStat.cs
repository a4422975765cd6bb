/*
 * Declares an empty class that carries no fields, properties or behaviour.
 */
using UnityEngine;

namespace HyperSentinel.Mixer
{
	public class MixerButtonStat
	{
	}
}
