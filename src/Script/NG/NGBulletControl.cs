/*
 * Unity component whose Start and Update hooks perform no work.
 */
using UnityEngine;

public class NGBulletControl : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {

    }
}
