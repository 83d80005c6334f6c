/*
 * Swings the object back and forth around its local Y axis, reversing after each turnAngles
 * degrees of travel.
 */
using UnityEngine;

public class MovePlatformController : MonoBehaviour
{
    public float turnSpeed;
    public float turnAngles;
    private float moveCount;
    private bool moveD;
    // Start is called before the first frame update
    void Start()
    {
        moveD = true;
    }

    // Update is called once per frame
    void Update()
    {
        MoveP();
    }
    private void MoveP()
    {
        // This counts frames, not time: with turnSpeed 2 and turnAngles 60, each sweep lasts 30
        // frames before moveD flips and the count restarts.
        if (moveCount>=turnAngles)
        {
            moveD = !moveD;
            moveCount = 0;
        }
        if(moveD == true)
        {
            Vector3 temp = GetComponent<Transform>().transform.localEulerAngles;
            temp = new Vector3(temp.x, temp.y + turnSpeed, temp.z);
            GetComponent<Transform>().transform.localEulerAngles = temp;
            moveCount += turnSpeed;
        }
        else
        {
            Vector3 temp = GetComponent<Transform>().transform.localEulerAngles;
            temp = new Vector3(temp.x, temp.y - turnSpeed, temp.z);
            GetComponent<Transform>().transform.localEulerAngles = temp;
            // Both directions add turnSpeed because moveCount tracks distance travelled, not a
            // signed angle.
            moveCount += turnSpeed;
        }
    }
}
