/*
 * Kinds of HP change a PK fish death can cause: heal, hit or hit all.
 */
using UnityEngine;

public enum PKFishDeadHpType
{
    Heal,
    Hit,
    HitAll,
}
