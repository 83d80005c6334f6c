using UnityEngine;

/// <summary>
/// Empty component that adds no behaviour to its object.
/// </summary>
public class CylinderController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
