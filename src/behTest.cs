/*
 * Jump and rotate helper for a Rigidbody. A left click is latched in LateUpdate until Jump
 * consumes it, and isCanJump holds while vertical speed is under 0.05.
 */
using System;
using UnityEngine;

public class behTest : MonoBehaviour
{
    Rigidbody body = null;
    bool mousePress = false;



    public void Start()
    {
        this.body = this.GetComponent<Rigidbody>();
    }

    public void LateUpdate()
    {
        if (this.mousePress == false)
        {
            this.mousePress = Input.GetMouseButtonDown(0);
        }
    }

    public Boolean isCanJump
    { get { return (Mathf.Abs(this.body.velocity.y) < 0.05f); } }

    public Boolean isJump
    { get { return this.mousePress; } }

    public Boolean isRotate
    { get { return Input.GetMouseButton(1); } }


    public void Jump()
    {
        this.body.AddForce(Vector3.up * 150f);
        // Clears the latch so one click gives one jump.
        this.mousePress = false;
    }

    public void Rotate()
    {
        this.transform.Rotate(0.0f, 50f * Time.deltaTime, 0.0f);
    }
}
