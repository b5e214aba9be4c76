/*
 * Holds the car's tuning, brake flag and back-light materials, and on each physics step recomputes
 * currentSpeed from the rigidbody's velocity.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("CarPhys/Scripts/Car Controle Script")]
public class CarControleScript : MonoBehaviour
{
    public bool braked;
    public float currentSpeed;
    public float topSpeed;
    public float maxReverseSpeed;
    public float maxTorque;
    public float maxBrakeTorque;
    public float lowestSteerAtSpeed;
    public float lowSpeedSteerAngel;
    public float highSpeedSteerAngel;
    public GameObject backLightObject;
    public Material idleLightMaterial;
    public Material brakeLightMaterial;

    public virtual void FixedUpdate()
    {
        // Signed speed along the car's forward axis: negative when rolling backwards.
        this.currentSpeed = Vector3.Dot(this.rigidbody.velocity, this.transform.forward);
    }
}
