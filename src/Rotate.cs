/*
 * Spins its object about its local z axis at vel degrees per second, independent of frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class rotate : MonoBehaviour
{
    public float vel = 100f;

    public virtual void Start() {}

    public virtual void Update() => transform.Rotate(Vector3.forward * Time.deltaTime * vel);
}
