/*
 * Scores the player's fall through platform rings and reacts to landings. Passing a trigger adds
 * points scaled by continuous, marks that ring as breaking, spawns a prefab below the lowest one
 * through GC and moves cylinder to the player's height. Landings only act when Getinvin finds the
 * player more than 0.75 below the last trigger passed; otherwise nothing happens.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    Rigidbody mRigidbody;
    /// <summary>
    /// Counts gaps passed in a row, starting at 1; landing or smashing resets it to 1.
    /// </summary>
    int continuous;
    public CameraController cameraContro;
    public int pCount = 0;
    public GameObject cylinder;
    Animator animator;
    ParticleSystem pC;
    //잠시 저장해놓는 곳
    Vector3 lastPos;
    public UIController UIctrl;
    public GameController GC;
    public bool flag = true;
    private void Start()
    {
        continuous = 1;
        mRigidbody = GetComponent<Rigidbody>();
        animator = GetComponentInChildren<Animator>();
        pC = GetComponentInChildren<ParticleSystem>();
        pC.Stop();
        GetComponentInChildren<TrailRenderer>().time = 0.5f;
    }
    private void OnCollisionEnter(Collision pOther)
    {
        if (Getinvin())
        {
            // After three gaps in a row (1 to 4), the next landing breaks the platform instead of
            // bouncing, whatever its tag.
            if (continuous >= 4)
            {
                UIctrl.PointPlus();
                UIctrl.LBQ();
                UIctrl.PointPlus(continuous);
                continuous = 1;
                pOther.transform.GetComponentInParent<PA_Controller>().ChangeToPlayerColor();
                pOther.transform.GetComponentInParent<PA_Controller>().BrokingEurAngles();
                pOther.transform.GetComponentInParent<PA_Controller>().isBroking = true;
                animator.SetTrigger("Jump");
                mRigidbody.velocity = new Vector3(0, 3.2f, 0);
                cameraContro.isFollow = true;
                // The new prefab goes 1.5 below the position from FindMinPos.
                Vector3 vec = new Vector3(0, GC.FindMinPos() - 1.5f, 0);
                pCount++;
                GC.PrefabsSpawner(vec, pCount);
                cylinder.transform.position = new Vector3(0, transform.position.y, 0);
            }
            else if (pOther.gameObject.CompareTag("Aplatform"))
            {
                animator.SetTrigger("Jump");
                continuous = 1;
                Vector3 conVec = pOther.contacts[0].point;
                // The splat sits 0.11 above the ring's great-grandparent, at the contact point's x
                // and z.
                Vector3 vec = new Vector3(conVec.x, pOther.transform.parent.parent.parent.transform.position.y + 0.11f, pOther.contacts[0].point.z);
                pC.Play();
                GC.TuyaSpawner(vec, GC.RandomEulerAngles(), pOther.transform);
                cameraContro.isFollow = false;
                mRigidbody.velocity = new Vector3(0, 3.2f, 0);
            }
            else if (pOther.gameObject.CompareTag("Dplatform"))
            {
                GetComponentInChildren<TrailRenderer>().time = 0f;
                UIctrl.SetDieScreen();
                GC.Die();
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        UIctrl.PointPlus();
        // LBQ runs only from the second consecutive gap onward.
        if (continuous > 1)
        {
            UIctrl.LBQ();
        }
        UIctrl.PointPlus(continuous);
        continuous++;
        lastPos = other.transform.position;
        // Disabling the collider stops this trigger from firing again.
        other.enabled = false;
        other.GetComponentInChildren<PA_Controller>().BrokingEurAngles();
        other.GetComponentInChildren<PA_Controller>().isBroking = true;
        cameraContro.isFollow = true;
        Vector3 vec = new Vector3(0, GC.FindMinPos() - 1.5f, 0);
        GC.PrefabsSpawner(vec, pCount);
        pCount++;
        cylinder.transform.position = new Vector3(0, transform.position.y, 0);
    }
    bool Getinvin()
    {
        // With lastPos.y 10 and player y 9.2, the difference is -0.8, so the landing counts.
        if (transform.position.y - lastPos.y < -0.75f)
        {
            return true;
        }
        else
        {
            print("f"); //실패
        }
        return false;
    }
}
