/*
 * Tracks experience on a Slider. AddXP only raises the value, while CheckLeveUp, on a full bar,
 * advances the level, raises the next maximum by 20, pauses play and shows the level-up panel with
 * fresh upgrades.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelBar : MonoBehaviour
{
    public Slider slider;
    public Image fill;
    public TextMeshProUGUI text;


    [SerializeField] private GameObject levelUpPanel;
    [SerializeField] private GiveRandomUpgrades gru;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            AddXP(10);
        }
    }

    void Start()
    {
        text.text = "Level "+ PlayerState.LevelPlayer;
    }

    public void NewLevel(float maxXp)
    {
        PlayerState.LevelPlayer++;
        text.text = "Level " + PlayerState.LevelPlayer;
        slider.maxValue = maxXp;
        slider.value = 0;
    }
    public void AddXP(int xp)
    {
        slider.value += xp;
    }
    public void CheckLeveUp()
    {
        // Slider clamps its value to maxValue, so overshooting XP still meets this equality; the
        // excess is lost because NewLevel resets the value to 0.
        if(slider.value == slider.maxValue)
        {
            NewLevel(slider.maxValue + 20);
            PlayerState.isPaused = true;

            gru.GiveValues();
            levelUpPanel.SetActive(true);
        }
    }
}
