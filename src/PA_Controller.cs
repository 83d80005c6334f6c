/*
 * Runs the break-and-recycle sequence for one platform piece. Start caches the child transforms,
 * colliders, renderers and starting positions. While isBroking is set, each frame disables the
 * colliders and slides the po children for 0.4 seconds. Then it restores the cached layout,
 * returns Tu children and the parent object to the ObjectPool, and resets materials by tag.
 */
using UnityEngine;

public class PA_Controller : MonoBehaviour
{
    private Collider[] childCs;
    private Transform[] childTs;
    private MeshRenderer[] childMrs;
    private float ySpeed;
    private float zSpeed;
    public bool isBroking;
    public float timeCount;
    private Vector3[] startPos;
    // Start is called before the first frame update
    void Start()
    {
        ySpeed = 0.18f;
        zSpeed = 0.06f;
        isBroking = false;
        // GetComponentsInChildren includes this object itself as well as its descendants.
        childTs = GetComponentsInChildren<Transform>();
        childCs = GetComponentsInChildren<Collider>();
        childMrs = GetComponentsInChildren<MeshRenderer>();
        startPos = new Vector3[childTs.Length];
        for(int i=0;i<childTs.Length;i++) 
        {
            startPos[i] = childTs[i].localPosition;
        }
    }

    void Update()
    {
        if(isBroking)
        {
            Broke();
        }
    }
    public void BrokingEurAngles()
    {
        for (int i = 0; i < childTs.Length; i++)
        {
            // Children are matched by the first two characters of their name, so every child name
            // needs at least two characters or Substring throws.
            if (childTs[i].name.Substring(0, 2) == "xr")
            {
                childTs[i].localEulerAngles = new Vector3(30, childTs[i].localEulerAngles.y, 0);
            }
        }
    }
    private void BrokingPosition()
    {
        for (int i = 0; i < childTs.Length; i++)
        {
            if (childTs[i].name.Substring(0, 2) == "po")
            {
                // Movement is per frame, not per second: at 60 fps the 0.4 s phase moves each po
                // child about 4.3 units down and 1.4 units back.
                childTs[i].localPosition = new Vector3(0, childTs[i].localPosition.y - ySpeed, childTs[i].localPosition.z - zSpeed);
            }
        }
    }
    public void Broke()
    {
        // This runs every frame, so the colliders stay off for the whole sequence.
        BrokingCollider();
        if (timeCount<0.4f)
        {
            BrokingPosition();
            timeCount += Time.deltaTime;
        }
        else
        {
            isBroking = false;
            timeCount = 0;
            // The reset happens before pooling, so the next Get receives the platform whole, with
            // its colliders on.
            ResetPlatform();
            //销毁子物体buff
            var children = GetComponentsInChildren<Transform>();
            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].name.Substring(0, 2) == "Tu")
                {
                    // Return deactivates Tu children, but they stay parented here until a later
                    // Get reparents them.
                    GameObject.Find("GameController").GetComponent<ObjectPool>().Return(children[i].gameObject);
                }
            }
            for (int i=0;i<childMrs.Length;i++)
            {
                // Pieces tagged Aplatform get the alive material and all others the die material,
                // which undoes ChangeToPlayerColor.
                if(childMrs[i].tag.Equals("Aplatform"))
                {
                    childMrs[i].material = GameController.instance.GetAliveM();
                }
                else
                {
                    childMrs[i].material = GameController.instance.GetDieM();
                }
            }
            // The parent object is what gets pooled, so this component must sit on a child of the
            // spawned platform root.
            GameObject.Find("GameController").GetComponent<ObjectPool>().Return(transform.parent.gameObject);
        }
        
    }
    private void BrokingCollider()
    {
        // GetComponentInParent checks this object first, then its ancestors, and uses the first
        // Collider it finds.
        if(GetComponentInParent<Collider>().enabled == true)
        {
            GetComponentInParent<Collider>().enabled = false;

        }
        for (int i = 0; i < childCs.Length; i++)
        {
            if (childCs[i].enabled == true)
            {
                childCs[i].enabled = false;
            }
        }
    }
    private void ResetPlatform()
    {
        transform.parent.localPosition = Vector3.zero;
        transform.parent.localEulerAngles = Vector3.zero;
        for (int i = 0; i < childTs.Length; i++)
        {
            childTs[i].localPosition = startPos[i];
            // Each child keeps its yaw but loses the X tilt set by BrokingEurAngles.
            childTs[i].localEulerAngles = new Vector3(0,childTs[i].localEulerAngles.y, 0);

        }
        if(GetComponentInParent<Collider>().enabled == false)
        {
            GetComponentInParent<Collider>().enabled = true;
        }
        for(int i =0;i<childCs.Length;i++)
        {
            if(childCs[i].enabled == false)
            {
                childCs[i].enabled = true;
            }
        }
    }
    public void ChangeToPlayerColor()
    {
        for(int i=0;i<childMrs.Length;i++)
        {
            childMrs[i].material = GameController.instance.GetPlayerM();
        }
    }
}
