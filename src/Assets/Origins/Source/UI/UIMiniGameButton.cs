/*
 * Stores a single mini-game type number on a button object.
 */
using UnityEngine;

public class UIMiniGameButton : MonoBehaviour
{
	public int myGameType;
}
