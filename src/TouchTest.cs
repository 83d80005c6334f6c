/*
 * Turns the object around its vertical axis from one-finger swipes. Each frame, Update sorts the
 * first touch's movement into a direction and stores it in moveDir. It clears that direction when
 * the finger lifts, then turns the object a step for left or right. Up and down are stored but
 * cause no action, and isDie stops all of this.
 */
using UnityEngine;

enum TouchMoveDir
{
    idle = 0,
    left,
    right,
    up,
    down
}

public class TouchTest : MonoBehaviour
{
    public float TurnValue;
    public float Speed;
    private TouchMoveDir moveDir;
    public bool isDie;
    /// <summary>
    /// This is the limit on the squared movement of the touch in one frame, in pixels squared, so
    /// the value 1 ignores movement under one pixel.
    /// </summary>
    float minDis = 1.0f;
    // Use this for initialization
    void Start()
    {
        isDie = false;
        Input.multiTouchEnabled = true;
        Input.simulateMouseWithTouches = true;
    }
    void Update()
    {
        if (isDie)
            return;
        if (Input.touchCount > 0)
        {
            //判断当前是滑动
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                //如果放在手机平台需要greater than 3（非常敏感会飘 用于刚刚放置手指来判断）
                if (Input.GetTouch(0).deltaPosition.sqrMagnitude > minDis)
                {
                    Vector2 direction = Input.GetTouch(0).deltaPosition;
                    // The comparisons are strict, so an exactly diagonal move such as (2,2)
                    // matches neither branch and moveDir keeps its old value. For example, a move
                    // of (3,1) has sqrMagnitude 10, passes the limit and becomes right.
                    if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                    {
                        moveDir = direction.x > 0 ? TouchMoveDir.right : TouchMoveDir.left;
                    }
                    if (Mathf.Abs(direction.y) > Mathf.Abs(direction.x))
                    {
                        moveDir = direction.y > 0 ? TouchMoveDir.up : TouchMoveDir.down;
                    }
                }
            }
        }

        //判断手指离开
        if (Input.touchCount > 0)
        {
            // Lifting the finger or a canceled touch resets to idle, so turning lasts only while the drag continues.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                moveDir = TouchMoveDir.idle;
            }
        }

        // moveDir carries over between frames, so a finger held still keeps turning the object by
        // the 5-degree base step. Right subtracts from yaw: a move of (3,1) gives y - 5 - 10 *
        // Speed.
        if (moveDir == TouchMoveDir.right)
        {
            Debug.Log("right");
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y - 5.0f - Input.GetTouch(0).deltaPosition.sqrMagnitude * Speed, 0);
        }
        if (moveDir == TouchMoveDir.left)
        {
            Debug.Log("left");
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 5.0f + Input.GetTouch(0).deltaPosition.sqrMagnitude * Speed, 0);
        }
        if (moveDir == TouchMoveDir.up)
        {

        }
        if (moveDir == TouchMoveDir.down)
        {

        }
    }
}
