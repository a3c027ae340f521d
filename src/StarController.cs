using System.Collections.Generic;
using UnityEngine;

public class StarController : MonoBehaviour {

    [SerializeField] private Animator animator;

    [SerializeField] private Material activatedMaterial;
    private Material startMaterial;
    [SerializeField] private MeshRenderer starRenderer;

    [SerializeField] private AudioSource audioSource;

    // Lines, which are connected to this star.
    // Needed to call the Star has been activated method
    public List<LineController> lineControllers = new List<LineController>();
    public bool IsActivated { get; private set; }

    private void Start() {
        // Add to list
        GoalController.Singleton.starList.Add(this);
        // Get material on start
        startMaterial = starRenderer.material;

        // Correct the rotation
        transform.rotation = Quaternion.FromToRotation(transform.up, transform.position.normalized) * transform.rotation;

        IsActivated = false;
        GoalController.Singleton.AddStarToTotal();
    }

    // Is activated, when collider with player
    private void OnTriggerEnter(Collider other) {
        // The activation check stops a star from being counted twice on repeated contact.
        if ((!IsActivated) && other.GetComponent<PlayerController>() != null) {
            IsActivated = true;
            // Animation to spin the star (fast)
            animator.SetFloat("Speed", 1f);
            animator.SetTrigger("Activate");
            // Change material
            starRenderer.material = activatedMaterial;

            // Collecting before notifying lines means the count is updated even if the win screen
            // appears.
            GoalController.Singleton.CollectStar();
            audioSource.Play();

            // Call StarHasBeenActivated
            foreach(LineController line in lineControllers) {
                line.StarHasBeenActivated();
            }
        }

    }

    // reset star
    // needed when gravity changed
    public void ResetStar() {
        starRenderer.material = startMaterial;
        IsActivated = false;
        // Reset spins at half speed, matching the slower look of a star that has not been
        // collected.
        animator.SetFloat("Speed", 0.5f);
        animator.SetTrigger("Deactivate");
    }
}
