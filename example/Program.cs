/*
 * Drives one scene through six stages (tilt, brake press and release, a touch drag and a long
 * run). After each stage it prints the car's speed, brake flag and light, each wheel's torques,
 * steering, grip and mesh pose, the camera angles, and whether the effect still lives.
 */
using System;
using UnityEngine;

Scene scene = new Scene();
PlayerPrefs.SetInt("sound", 1);
scene.Start();

Input.acceleration = new Vector3(0.5f, 0, 0);
scene.Run(5, 2);
Show("1. drive forward at speed 5, phone tilted 0.5");
scene.button.breakss();
scene.Run(15, 2);
Show("2. brake pressed at speed 15");
scene.Run(5, 2);
Show("3. still braking at speed 5");
scene.button.race();
scene.Run(5, 2);
Show("4. brake released");
scene.Drag(new Vector3(100, 100, 0), new Vector3(500, 400, 0), 5);
Show("5. finger dragged from (100, 100) to (500, 400)");
scene.Run(5, 45);
Show("6. 1.1 s after the start, the effect's destroyAfter being " + scene.effect.destroyAfter + " s");

void Show(string step)
{
    Console.WriteLine($"{step}\n  car: currentSpeed {scene.carScript.currentSpeed}, braked {scene.carScript.braked}, back light {scene.carScript.backLightObject.renderer.material?.name}");
    for (int i = 0; i < 4; i++)
    {
        WheelCollider c = scene.colliders[i];
        Transform mesh = scene.wheels[i].wheelTransform;
        Console.WriteLine($"  {c.gameObject.name} {scene.wheels[i].typeOfWheel}: motorTorque {c.motorTorque}, brakeTorque {c.brakeTorque}, steerAngle {c.steerAngle}, stiffness {c.forwardFriction.stiffness}/{c.sidewaysFriction.stiffness}, mesh at {mesh.position} angles {mesh.localEulerAngles}");
    }
    Console.WriteLine($"  camera angles {scene.cameraScript.transform.rotation.eulerAngles}, effect lives {(bool)scene.effect.gameObject}");
}
