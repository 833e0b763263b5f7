/*
 * A stopwatch that adds scaled frame time every frame and shows the total as mm:ss on its own
 * TextMeshPro label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    private float currentTime;
    private TextMeshProUGUI stopwatchText;

    private void Awake()
    {
        stopwatchText = gameObject.GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        // Scaled time stops while Time.timeScale is 0, so the stopwatch does not advance during a
        // pause. For example, 125.4 s shows as '02:05'.
        currentTime += Time.deltaTime;

        int minutes = Mathf.FloorToInt(currentTime / 60f);
        int seconds = Mathf.FloorToInt(currentTime % 60f);

        stopwatchText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public float GetCurrentTime()
    {
        return currentTime;
    }
}
