/*
 * Runs the in-game pause menu and its options page, and refunds shop upgrades. Start loads the
 * saved FPS cap, fullscreen state and volume from PlayerPrefs into the UI controls. Update toggles
 * pause on Escape by flipping the shared PlayerState.isPaused flag, showing the panel and setting
 * Time.timeScale to 0. The button handlers switch between the pause page and the options page or
 * end the pause, and option changes are saved to PlayerPrefs at once. ResetSoulCoins walks each
 * upgrade's on-screen level down to its base, crediting the lowered price to the coin label and
 * copying the results into PlayerState and PlayerPrefs.
 */
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PauseManager : MonoBehaviour
{
    [Header("GameObjects")]
    [SerializeField] private GameObject panel;
    [SerializeField] private GameObject optionPanel;
    [SerializeField] private Slider audioSlider;
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Toggle fps30Toggle;
    [SerializeField] private Toggle fps60Toggle;
    [SerializeField] private Toggle fps144Toggle;
    [SerializeField] private AudioSource audioSource;

    /// <summary>
    /// ResetSoulCoins parses these labels as integers: price and coin labels hold plain numbers and
    /// upgrade-count labels hold a number with a leading '+', so any other text makes int.Parse
    /// throw a FormatException.
    /// </summary>
    [SerializeField] private TextMeshProUGUI txtSoulCoins;
    [SerializeField] private TextMeshProUGUI txtSwordPrice;
    [SerializeField] private TextMeshProUGUI txtBowPrice;
    [SerializeField] private TextMeshProUGUI txtHealthPrice;
    [SerializeField] private TextMeshProUGUI txtSwordUpgradeCount;
    [SerializeField] private TextMeshProUGUI txtBowUpgradeCount;
    [SerializeField] private TextMeshProUGUI txtHealthUpgradeCount;
    [SerializeField] private TextMeshProUGUI txtPiercePrice;
    [SerializeField] private TextMeshProUGUI txtSpeedPrice;
    [SerializeField] private TextMeshProUGUI txtRangePrice;
    [SerializeField] private TextMeshProUGUI txtPierceUpgradeCount;
    [SerializeField] private TextMeshProUGUI txtSpeedUpgradeCount;
    [SerializeField] private TextMeshProUGUI txtRangeUpgradeCount;

    // FPS Werte für Toggles
    private int selectedFPS = 60;
    void Start()
    {
        //FPS-Cap
        selectedFPS = PlayerPrefs.GetInt("fpsCap", 60);
        // Only 30, 60 and 144 have toggles, so any other saved cap leaves every toggle as it was
        // set in the scene.
        switch (selectedFPS)
        {
            case 30:
                fps30Toggle.isOn = true;
                break;
            case 60:
                fps60Toggle.isOn = true;
                 break;
            case 144:
                fps144Toggle.isOn = true;
                break;
        }

        //Fullscreen
        // Screen.fullScreen takes effect only at the end of the frame, so it is not read back.
        bool isFullscreen = PlayerPrefs.GetInt("fullscreen", 1) == 1;
        // A missing key defaults to 1, so the first run starts in exclusive fullscreen, and in
        // windowed mode otherwise.
        Screen.fullScreen = isFullscreen;
        if (isFullscreen)
        {
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }
        fullscreenToggle.isOn = isFullscreen;

        //Ton
        audioSlider.value = PlayerPrefs.GetFloat("audioVolume", 1);
        // Volume defaults to 1. The slider value is read back so the audio source matches what the
        // slider holds after it clamps to its range.
        audioSource.volume = audioSlider.value;

        // Pausemenü Optionspanel aus
        optionPanel.SetActive(false);
    }

    void Update()
    {
        // Exit
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles the pause. When already paused it clears the flag, and LeavePause
            // hides both pages, so Escape also closes the options page. When running it shows the
            // main page and freezes scaled time.
            if (PlayerState.isPaused)
            {
                PlayerState.isPaused = false;
                LeavePause();
            }
            else
            {
                PlayerState.isPaused = true;
                panel.SetActive(true);
                Time.timeScale = 0f;
            }
        }
    }
    /// <summary>
    /// Slider callback that applies and saves the volume on every change.
    /// </summary>
    public void ChangeVolume()
    {
        audioSource.volume = audioSlider.value;
        PlayerPrefs.SetFloat("audioVolume", audioSlider.value);
    }

    /// <summary>
    /// Resume button: it undoes the three things pausing sets but hides only the main page, since
    /// it is only reachable from there.
    /// </summary>
    public void Continue()
    {
        PlayerState.isPaused = false;
        panel.SetActive(false);
        Time.timeScale = 1f;

    }

    //Inhaltseite vom Pausemenü zu Pausemenü-Options wechseln
    public void Options()
    {
        panel.SetActive(false);
        optionPanel.SetActive(true);
    }

    /// <summary>
    /// Time.timeScale and the static PlayerState.isPaused both outlive the scene load, so they are
    /// reset first; otherwise the main menu and the next run would start frozen or paused.
    /// </summary>
    public void Leave()
    {
        Time.timeScale = 1f;
        PlayerState.isPaused = false;
        SceneManager.LoadScene("MainMenu");
    }

    public void LeaveOption()
    {
        panel.SetActive(true);
        optionPanel.SetActive(false);
    }

    /// <summary>
    /// Hides both pages so that ending the pause works from either page.
    /// </summary>
    private void LeavePause()
    {
        panel.SetActive(false);
        optionPanel.SetActive(false);
        Time.timeScale = 1f;
    }

    //Menüoptionen-Aktionen

    //Vollbild
    public void SetFullscreen(bool isFullscreen)
    {
        // The mode is set before Screen.fullScreen, and the choice is saved as 1 or 0 to match the
        // key that Start reads.
        if (isFullscreen)
        {
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }

        Screen.fullScreen = isFullscreen;
        PlayerPrefs.SetInt("fullscreen", isFullscreen ? 1 : 0);
    }
    //FPS
    public void ChangeFPS(int fps)
    {
        // A value equal to the current cap is ignored, so nothing is saved or applied. For
        // example, if the cap loaded as 60 and the 60 toggle fires, nothing happens; choosing 144
        // saves 144 and applies it to Application.targetFrameRate.
        if (fps != selectedFPS)
        {
            selectedFPS = fps;
            PlayerPrefs.SetInt("fpsCap", selectedFPS);
            Application.targetFrameRate = selectedFPS;
        }
    }
    /// <summary>
    /// Each block loops while the shown level is above its base: 1 for sword, bow, pierce and
    /// range, 5 for health and 4 for speed. One pass lowers the price label by that upgrade's step,
    /// adds the lowered price to the coin label and drops the level by one. It then copies the
    /// coins and the base stat value into PlayerState and PlayerPrefs. Example for the sword with
    /// level '+3', price 30 and 0 coins: price 20, coins 20, level '+2'; then price 10, coins 30,
    /// level '+1', and the loop stops.
    /// </summary>
    public void ResetSoulCoins()
    {
        // Sword
        while (int.Parse(txtSwordUpgradeCount.text.Trim('+')) > 1)
        {
            txtSwordPrice.text = (int.Parse(txtSwordPrice.text) - 10).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtSwordPrice.text)).ToString();
            txtSwordUpgradeCount.text = "+" + (int.Parse(txtSwordUpgradeCount.text.Trim('+')) - 1).ToString();
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.swordDamage = 1;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetInt("swordDamage", PlayerState.swordDamage);
        }

        // Bow
        while (int.Parse(txtBowUpgradeCount.text.Trim('+')) > 1)
        {
            txtBowPrice.text = (int.Parse(txtBowPrice.text) - 10).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtBowPrice.text)).ToString();
            txtBowUpgradeCount.text = "+" + (int.Parse(txtBowUpgradeCount.text.Trim('+')) - 1).ToString();
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.bowDamage = 1;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetInt("bowDamage", PlayerState.bowDamage);
        }

        // Health
        while (int.Parse(txtHealthUpgradeCount.text.Trim('+')) > 5)
        {
            txtHealthPrice.text = (int.Parse(txtHealthPrice.text) - 5).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtHealthPrice.text)).ToString();
            txtHealthUpgradeCount.text = "+" + (int.Parse(txtHealthUpgradeCount.text.Trim('+')) - 1).ToString();
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.maxHealth = 5;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetInt("maxHealth", PlayerState.maxHealth);
        }

        // Pierce
        while (int.Parse(txtPierceUpgradeCount.text.Trim('+')) > 1)
        {
            txtPiercePrice.text = (int.Parse(txtPiercePrice.text) - 100).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtPiercePrice.text)).ToString();
            txtPierceUpgradeCount.text = "+" + (int.Parse(txtPierceUpgradeCount.text.Trim('+')) - 1).ToString();
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.bowPierce = 1;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetInt("bowPierce", PlayerState.bowPierce);
        }

        // Speed
        while (int.Parse(txtSpeedUpgradeCount.text.Trim('+')) > 4)
        {
            txtSpeedPrice.text = (int.Parse(txtSpeedPrice.text) - 10000).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtSpeedPrice.text)).ToString();
            txtSpeedUpgradeCount.text = "+" + (int.Parse(txtSpeedUpgradeCount.text.Trim('+')) - 1).ToString();
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.maxSpeed = 4f;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetFloat("maxSpeed", PlayerState.maxSpeed);
        }

        // Range
        while (int.Parse(txtRangeUpgradeCount.text.Trim('+')) > 1)
        {
            // The range level text is rebuilt from PlayerState.swordRadius minus 1 before
            // swordRadius is decremented, while the loop test reads the text. With radius 3 and
            // text '+3' it runs twice and leaves '+1' and radius 1.
            txtRangePrice.text = (int.Parse(txtRangePrice.text) - 100000).ToString();
            txtSoulCoins.text = (int.Parse(txtSoulCoins.text) + int.Parse(txtRangePrice.text)).ToString();
            txtRangeUpgradeCount.text = "+" + (PlayerState.swordRadius - 1);
            PlayerState.soulCoins = int.Parse(txtSoulCoins.text);
            PlayerState.swordRadius--;
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            PlayerPrefs.SetFloat("swordRadius", PlayerState.swordRadius);
        }
    }
}
