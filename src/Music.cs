/*
 * Keeps one background music player alive across scenes, playing random clips from soundtrack back
 * to back and taking its volume from a UI slider.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Music : MonoBehaviour
{ 
    private AudioSource audioSource;

    public AudioClip[] soundtrack;

    public Slider volumeSlider;

    /// <summary>
    /// Static, so the first instance persists across scene loads and later copies destroy
    /// themselves, handing their scene's slider to it.
    /// </summary>
    static private bool isMusicCreated = false;
    static private Music createdMusic;
    private void Awake()
    {
        if (isMusicCreated == false)
        {
            DontDestroyOnLoad(this.transform.gameObject);
            isMusicCreated = true;
            createdMusic = this;
        }
        else
        {
            // The surviving instance adopts this scene's slider and listens to it, so the new
            // scene's control still sets the persistent volume.
            createdMusic.volumeSlider = volumeSlider;
            volumeSlider.onValueChanged.AddListener(createdMusic.ChangeVolume);
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();


        if (audioSource.playOnAwake == false)
        {
            audioSource.clip = soundtrack[Random.Range(0, soundtrack.Length)];
            audioSource.Play();
        }
    }

    private void Update()
    {
        // Whenever nothing is playing, a random clip follows; integer Random.Range excludes
        // soundtrack.Length, and the same clip can repeat.
        if (audioSource.isPlaying == false)
        {
            audioSource.clip = soundtrack[Random.Range(0, soundtrack.Length)];
            audioSource.Play();
        }
    }


    private void OnEnable()
    {
        volumeSlider.onValueChanged.AddListener(ChangeVolume);
    }

    private void OnDisable()
    {
        volumeSlider.onValueChanged.RemoveListener(ChangeVolume);
    }

    private void ChangeVolume(float sliderValue)
    {
        // Slider values map straight onto AudioSource.volume, which spans 0 to 1.
        audioSource.volume = sliderValue;
    }
}
