/*
 * Bank states; CheckPassStatus is the only one.
 */
using UnityEngine;

public enum SystemBankStatus
{
	CheckPassStatus,
}
