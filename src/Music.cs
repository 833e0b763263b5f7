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
    /// themselves.
    /// </summary>
    static private bool isMusicCreated = false;
    private void Awake()
    {
        if (isMusicCreated == false)
        {
            DontDestroyOnLoad(this.transform.gameObject);
            isMusicCreated = true;
            
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();


        // With playOnAwake on, the inspector clip plays first; otherwise a random track starts
        // here.
        if (audioSource.playOnAwake == false)
        {
            audioSource.clip = soundtrack[Random.Range(0, soundtrack.Length)];
            audioSource.Play();
        }
    }

    private void Update()
    {
        // When a track ends, another random one starts and may repeat.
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
        volumeSlider.onValueChanged.RemoveAllListeners();
    }

    /// <summary>
    /// The slider value is used directly as volume, from 0 to 1.
    /// </summary>
    private void ChangeVolume(float sliderValue)
    {
        audioSource.volume = sliderValue;
    }
}
