/*
 * Turns the object with a one-finger touch drag. When a touch begins, the start point and the
 * current angles are saved. Each move sets yaw and pitch from the drag distance, then clamps pitch
 * between y_min and y_max.
 */
using System;
using UnityEngine;

[Serializable]
public class rorateCamera : MonoBehaviour
{
    public float x_min;
    public float x_max;
    public float y_min;
    public float y_max;
    private Vector3 firstpoint;
    private Vector3 secondpoint;
    private float xAngle;
    private float yAngle;
    private float xAngTemp;
    private float yAngTemp;
    public virtual void Start()
    {
        this.xAngle = 0;
        this.yAngle = 0;
        this.transform.rotation = Quaternion.Euler(this.yAngle, this.xAngle, 0);
    }

    public virtual void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                this.firstpoint = Input.GetTouch(0).position;
                // Keeping the angles from the start of the touch lets each drag continue from the
                // last orientation instead of resetting to zero.
                this.xAngTemp = this.xAngle;
                this.yAngTemp = this.yAngle;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                this.secondpoint = Input.GetTouch(0).position;
                // A drag across the full screen width adds 45 degrees of yaw; for example, 540 px
                // on a 1080 px screen adds 22.5.
                this.xAngle = this.xAngTemp + (this.secondpoint.x - this.firstpoint.x) * 45.0f / Screen.width;
                Debug.Log(this.xAngle);
                // Pitch moves 30 degrees per full screen height and is subtracted, so an upward
                // drag lowers the angle.
                this.yAngle = this.yAngTemp - (this.secondpoint.y - this.firstpoint.y) * 30.0f / Screen.height;
                Debug.Log(this.yAngle);
                if (this.yAngle >= this.y_max) this.yAngle = this.y_max;
                else if (this.yAngle <= this.y_min) this.yAngle = this.y_min;
                this.transform.rotation = Quaternion.Euler(this.yAngle, this.xAngle, 0);
            }
        }
    }

    public virtual void Main() { }
}
