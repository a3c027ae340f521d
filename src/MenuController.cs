using UnityEngine;
using UnityEngine.UI;


// simple Menu Controller: 
// exit game; reset player orientation; switch between menu and gameplay
public class MenuController : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;
    [SerializeField] private Text resetText;

    void Start() {
        // Player input stays off until the menu hands control over through Pause.
        playerController.enabled = false;
        resetText.color = new Color(resetText.color.r, resetText.color.g, resetText.color.b, 0f);
    }

    #region buttons
    public void ExitGame() {
        Application.Quit();
    }

    // reset Player orientation
    // needed if gravity changed
    public void ResetOrientation() {
        resetText.color =new Color(resetText.color.r, resetText.color.g, resetText.color.b, 1f);
        playerController.SetOrientation();
    }
    #endregion buttons

    // Enable or disable menu
    // Depending on the game state, call playerController.Pause()
    public void EnableMenu(bool enable) {
        if(!enable) {
            // Music only ever leaves menu mode here; showing the menu again does not switch it
            // back.
            Audioplayer.Instance.inMenu = false;
        }
        playerController.Pause(enable);
        gameObject.SetActive(enable);
    }

    // Fadeout green text below gameview when resetButton has been pressed
    // changed for 3 seconds
    public void Update() {
        // Alpha drops by one third per second and is clamped, so the text fades fully in three
        // seconds.
        resetText.color = new Color(resetText.color.r, resetText.color.g, resetText.color.b, Mathf.Clamp(resetText.color.a - Time.deltaTime / 3, 0, 1));
    }
}
