/*
 * Serializable pair of a string id and a GameObject.
 */
using UnityEngine;

[System.Serializable]
public struct IdWithGameObject
{
    public string id;
	public GameObject gameObject;
}
