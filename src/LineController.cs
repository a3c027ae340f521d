using UnityEngine;

public class LineController : MonoBehaviour {

    [SerializeField] private StarController star0;
    [SerializeField] private StarController star1;

    [SerializeField] private LineRenderer lineRenderer;

    [SerializeField] private Material yellowMaterial;
    private Material startMaterial;

    // Star has been activated
    public void StarHasBeenActivated() {
        lineRenderer.enabled = true;
        // The line shows once either star is active and only turns yellow when both ends are
        // active.
        if (star0.IsActivated && star1.IsActivated) {
            lineRenderer.material = yellowMaterial;
        }
    }

    // reset lines
    // needed if gravity changed
    public void DeactivateLine() {
        lineRenderer.material = startMaterial;
        lineRenderer.enabled = false;
    }

    void Start() {
        // Add to list
        GoalController.Singleton.lineList.Add(this);
        // get start material
        startMaterial = lineRenderer.material;

        // Add line to both stars
        star0.lineControllers.Add(this);
        star1.lineControllers.Add(this);

        // Calculate the needed positions per unit
        float distancePerUnit = star1.transform.position.magnitude - star0.transform.position.magnitude;
        // Roughly one point per degree between the stars plus both endpoints, e.g. 40 degrees
        // gives 42 points.
        int positionCount = Mathf.CeilToInt(Vector3.Angle(star0.transform.position, star1.transform.position)) + 2;
        lineRenderer.positionCount = positionCount;

        distancePerUnit /= positionCount - 1;

        // Calculate the position for each unit
        for (int i = 1; i < positionCount - 1; i++) {
            Vector3 dir = star0.transform.position + (star1.transform.position - star0.transform.position) / (positionCount - 1) * i;
            // Each inner point is pushed onto a radius blended from star0 to star1, so the line
            // follows the sphere surface.
            lineRenderer.SetPosition(i, dir.normalized * (star0.transform.position.magnitude + distancePerUnit * i));
        }

        // Set the start and end position
        lineRenderer.SetPosition(0, star0.transform.position);
        lineRenderer.SetPosition(positionCount - 1, star1.transform.position);

        // Not rendered in the beginning
        lineRenderer.enabled = false;
    }

}
