using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class GoalController : MonoBehaviour {

    public static GoalController Singleton;
    public PlayerController playerController;

    // This list stars of the game and the colored lines. Need for reset
    public List<StarController> starList = new List<StarController>();
    public List<LineController> lineList = new List<LineController>();

    [SerializeField] private GameObject WinScreen;
    [SerializeField] private Text text;

    public int starsTotal;
    public int starsCollected;

    public void Awake() {
        // disable win screen
        WinScreen.SetActive(false);
        // A second instance only removes this component, not its game object, and keeps the
        // existing Singleton.
        if (!ReferenceEquals(Singleton, null)) {
            Destroy(this);
        } else {
            // singleton pattern
            Singleton = this;
        }
    }

    public void AddStarToTotal() {
        starsTotal++;
        text.text = "Stars collected: " + starsCollected + "/" + starsTotal;
    }

    public void CollectStar() {
        starsCollected++;
        text.text = "Stars collected: " + starsCollected + "/" + starsTotal;

        // check if all stars are collected
        if (starsCollected == starsTotal) {
            // win screen and pause
            WinScreen.SetActive(true);
            playerController.Pause(true);
        }


    }

    // reset all stars and lines
    // needed if gravity changed
    public void ResetGame() {
        // Lines go dark before stars reset, so no line keeps the yellow material from stars that
        // were active.
        foreach (LineController line in lineList) {
            line.DeactivateLine();
        }

        foreach (StarController star in starList) {
            star.ResetStar();
        }

        starsCollected = 0;
        text.text = "Stars collected: " + starsCollected + "/" + starsTotal;
        // Respawn comes before unpausing so the player does not move from the old position.
        playerController.Respawn();
        WinScreen.SetActive(false);
        playerController.Pause(false);
    }
}
