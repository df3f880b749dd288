/*
 * Object pool kinds; AnimationManager spawns from the Animation, Particle and UI pools.
 */
using UnityEngine;

public enum SystemPoolType
{
    FishPool,
    BulletPool,
    ParticlePool,
    AnimationPool,
    UIPool,
}
