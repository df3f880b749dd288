/*
 * Serializable list of PC, Android and iOS variants, plus Aserver.
 */
using UnityEngine;

[System.Serializable]
public enum FiliationIdentifier
{
    PCOriginal,
    AndroidOriginal,
    IosOriginal,
    AndroidWIFI,
    IosWIFI,
    Aserver,
}
