using UnityEngine;

public class LevelEndTrigger : MonoBehaviour
{

    // position the player is moved back to
    [SerializeField] private Vector3 startposition;

    // Simple Level End Trigger
    // Needed when gravity changed
    // Teleports the player on level end
    private void OnTriggerEnter(Collider other) {
        // Only objects carrying a PlayerController are moved, and they are expected to have a
        // Rigidbody.
        if(other.GetComponent<PlayerController>() != null) {
            other.transform.position = startposition;
            // Clearing velocity stops the fall speed carrying over after the teleport.
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
}
