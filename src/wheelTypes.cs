/*
 * Wheel roles: steering only, driving only, or both.
 */
using System;

[Serializable]
public enum wheelTypes
{
    Steer,
    Motor,
    SteerAndMotor
}
