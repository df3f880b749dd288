/*
 * Scrolling background layer: offset, width, speed, direction, image objects and an enable flag.
 */
using UnityEngine;

[System.Serializable]
public struct MovingBackgroundInfo
{
    public string id;
    public Vector3 offset;
    public float width;
    public float speed;
    public float direction;
    public GameObject[] images;
    public bool enable;
}
