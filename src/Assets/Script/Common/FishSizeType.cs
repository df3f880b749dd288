/*
 * Three size classes a fish can have: small, middle, large.
 */
using UnityEngine;

public enum FishSizeType
{
    Small,
    Middle,
    Large,
}
