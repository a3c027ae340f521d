/*
 * Plays background music without gaps by alternating two child AudioSources, scheduling each next
 * clip on the audio DSP clock about one second before the current one ends. Start keeps a single
 * persistent instance and builds both sources; Update then picks clip 0 while inMenu is set and
 * gameplay clips otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Audioplayer : MonoBehaviour {
    public static Audioplayer Instance;

    public AudioClip[] clips = new AudioClip[4];
    private AudioSource[] audioSources = new AudioSource[2];

    // check if audioplayer is in menu
    public bool inMenu = true;

    // first gameplay track is always clip 1
    private bool isFirstTrack = true;

    private double nextEventTime;
    private int flip;
    private bool running;



    // volume
    public float volume = 0.7f;
    void Start() {
        if (Instance != null) {
            // another instance already exists, so this one destroys itself
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // keep playing across scene loads
        DontDestroyOnLoad(gameObject);

        for (int i = 0; i < 2; i++) {
            // Create and attach child gameobject
            GameObject child = new GameObject("Player");
            child.transform.parent = gameObject.transform;
            // add audiosource
            audioSources[i] = child.AddComponent<AudioSource>();
            // Volume is applied only here, so changing the field later has no effect on these
            // sources.
            audioSources[i].volume = volume;
        }

        // The first clip starts two seconds out, which gives Update its one-second lead before the
        // first scheduling.
        nextEventTime = AudioSettings.dspTime + 2.0;
        running = true;
        
    }

    void Update() {
        // Termination
        if (!running) {
            return;
        }
        // nextEventTime moves forward by each clip's length, so this fires once per clip.
        if (AudioSettings.dspTime > nextEventTime - 1.0) {
            int number = 0;
            if (inMenu) {
                number = 0;
            } else {
                if (isFirstTrack) {
                    number = 1;
                    isFirstTrack = false;
                } else {
                    float randomNumber = Random.value;
                    Debug.Log("Next Track comes from number " + randomNumber.ToString());
                    // The weights are 60% clip 1, 20% clip 2 and 20% clip 3, so 0.75 gives clip 2.
                    if (randomNumber <= 0.6) {
                        number = 1;
                    } else if (randomNumber > 0.6 && randomNumber <= 0.8) {
                        number = 2;
                    } else {
                        number = 3;
                    }
                }
            }
            audioSources[flip].clip = clips[number];
            audioSources[flip].PlayScheduled(nextEventTime);
            Debug.Log("Scheduled source " + number + " to start at time " + nextEventTime);
            nextEventTime += clips[number].length;
            // Toggling between 0 and 1 puts the next clip on the other source while this one is
            // still playing.
            flip = 1 - flip;
        }
    }
}
