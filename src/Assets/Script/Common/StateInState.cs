/*
 * The three phases of a state: Enter, Update and Exit.
 */
using UnityEngine;

public enum StateInState
{
	Enter,
	Update,
	Exit,
}
