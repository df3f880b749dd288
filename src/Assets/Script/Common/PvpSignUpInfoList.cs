/*
 * Wraps the sign-up and game info arrays in one JSON-readable object.
 */
using UnityEngine;

[System.Serializable]
public struct PvpSignUpInfoList
{
    public PvpSignUpInfo[] signUpInfoes;
    public PvpGameInfo[] gameInfoes;
}
