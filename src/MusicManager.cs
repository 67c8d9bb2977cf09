using UnityEngine;

public class MusicManager : MonoBehaviour {

    private AudioSource myAudioSource;
    private bool loadSound;

    // Use this for initialization

    private void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        // A copy in a scene that loads again destroys itself, so only the first one plays on.
        if (FindObjectsOfType<MusicManager>().Length > 1)
        {
            Destroy(gameObject);
        }
    }

    void Start ()
    {
        // Survives scene loads so the music keeps playing between levels.
        DontDestroyOnLoad(gameObject);
        loadSound = false;

    }
	
	// Update is called once per frame
	void Update () {
        // Volume is read once on the first frame rather than in Start, so a SaveSystem created in
        // another object's Start is found.
        if (!loadSound)
        {
            UpdateSound();
            loadSound = true;
        }
    }

    public void UpdateSound()
    {
        myAudioSource.volume = FindObjectOfType<SaveSystem>().volume;
    }
}
