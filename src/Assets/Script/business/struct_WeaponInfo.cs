/*
 * Inspector data for one weapon: firing numbers, prefab, start position, three bullet prefabs and
 * the fire sound.
 */
using UnityEngine;

[System.Serializable]
public class WeaponInfo
{
    public string id;

    public float firePos;

    public float speed;

    public float fireRate;

    public float netSize;

    public GameObject prefab;

    public Vector3 startPos;

    public Transform bullet;

    public Transform rageBullet;

    public Transform diamondBullet;

    public AudioClip fireSound;
}
