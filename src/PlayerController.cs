using UnityEngine;

// The player on the planet: paused by the menu and the win, sent back on reset, set upright by the menu.
public class PlayerController : MonoBehaviour {

    // position the player stood on when the scene loaded
    private Vector3 startPosition;

    void Awake() {
        startPosition = transform.position;
    }

    // Player input is off while paused
    public void Pause(bool pause) {
        enabled = !pause;
    }

    // back to the start position, without the speed of the fall
    public void Respawn() {
        transform.position = startPosition;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    // Stand upright on the planet again: up along the position from the planet's centre
    public void SetOrientation() {
        transform.rotation = Quaternion.FromToRotation(transform.up, transform.position.normalized) * transform.rotation;
    }
}
