/*
 * Names the three view states: Idle, Event and Notic.
 */
using UnityEngine;

public enum EventViewType
{
	Idle,
	Event,
	Notic,
}
