using UnityEngine;

/// <summary>
/// Keeps the camera locked to the player's height once isFollow is set.
/// </summary>
public class CameraController : MonoBehaviour
{
    public PlayerController player;
    public bool isFollow;
    // Start is called before the first frame update
    void Start()
    {
        isFollow = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFollow)
        {
            FollowPlayer();
        }
    }
    private void FollowPlayer()
    {
        // Only y tracks the player, 1.025 units above it; x and z keep their placed values.
        transform.position = new Vector3(transform.position.x, player.transform.position.y + 1.025f, transform.position.z);
    }
}
