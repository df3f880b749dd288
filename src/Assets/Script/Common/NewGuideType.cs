/*
 * Idle plus seven numbered steps of the new-player guide.
 */
using UnityEngine;

public enum NewGuideType
{
    Idle,
    NewGuide1,
    NewGuide2,
    NewGuide3,
    NewGuide4,
    NewGuide5,
    NewGuide6,
    NewGuide7,
}
