using UnityEngine;

public class TextObj : MonoBehaviour
{
    Rigidbody rigid;
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
    }
    private void OnTriggerEnter(Collider other)
    {
        // Any trigger sets the upward speed to 4 and discards the old velocity.
        rigid.velocity = new Vector3(0, 4, 0);
    }
}
