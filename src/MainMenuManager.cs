/*
 * Runs the main menu and its settings page. Awake restores the saved frame cap, fullscreen choice
 * and volume from PlayerPrefs and shows them in the toggles and slider. The settings handlers then
 * apply each change at once and save it under the same key Awake reads. Continue and New Game both
 * load build index 1, and New Game first zeroes the saved progress and enemy keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private GameObject settings;
    [SerializeField] private Toggle fullscreenToggle;
    [SerializeField] private Toggle fps30Toggle;
    [SerializeField] private Toggle fps60Toggle;
    [SerializeField] private Toggle fps144Toggle;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Slider audioSlider;

    private int selectedFPS = 60;

    private void Awake()
    {
        // Defaults to 60 when no cap has been saved.
        selectedFPS = PlayerPrefs.GetInt("fpsCap", 60);
        Application.targetFrameRate = selectedFPS;

        // Only 30, 60 and 144 have toggles; any other saved value is still applied but leaves
        // every toggle as set in the scene.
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
        // A missing key defaults to 1, which means fullscreen. True uses exclusive fullscreen and
        // false uses a maximized window.
        // Screen.fullScreen takes effect only at the end of the frame, so it is not read back.
        bool isFullscreen = PlayerPrefs.GetInt("fullscreen", 1) == 1;
        Screen.fullScreen = isFullscreen;
        if (isFullscreen)
            Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
        else
            Screen.fullScreenMode = FullScreenMode.MaximizedWindow;

        fullscreenToggle.isOn = isFullscreen;

        // The slider is set first and the source copies from it, so both start at the saved
        // volume, or 1 when none is saved.
        audioSlider.value = PlayerPrefs.GetFloat("audioVolume", 1f);
        audioSource.volume = audioSlider.value;
    }

    public void BtnContinue()
    {
        // timeScale survives scene loads, so setting it to 1 keeps an earlier pause at 0 from
        // freezing the loaded scene.
        Time.timeScale = 1f;
        SceneManager.LoadScene(1);
    }

    public void BtnNewGame()
    {
        Time.timeScale = 1f;
        // Keys are set to 0 rather than deleted, so later reads of them get 0 instead of their own
        // defaults.
        PlayerPrefs.SetInt("soulCoins", 0);
        PlayerPrefs.SetInt("swordDamage", 0);
        PlayerPrefs.SetInt("bowDamage", 0);
        PlayerPrefs.SetInt("maxHealth", 0);
        PlayerPrefs.SetInt("enemyDamage", 0);
        PlayerPrefs.SetInt("enemyHealth", 0);
        PlayerPrefs.SetInt("enemySpawnCap", 0);
        PlayerPrefs.SetInt("bowPierce", 0);
        PlayerPrefs.SetFloat("swordRadius", 0f);
        PlayerPrefs.SetFloat("maxSpeed", 0f);
        SceneManager.LoadScene(1);

    }

    public void ChangeVolume()
    {
        audioSource.volume = audioSlider.value;
        PlayerPrefs.SetFloat("audioVolume",audioSlider.value);
    }
    public void BtnSettings()
    {
        mainMenu.SetActive(false);
        settings.SetActive(true);
    }

    public void BtnExit()
    {
        Application.Quit();
    }
    
    public void LeaveSettings()
    {
        mainMenu.SetActive(true);
        settings.SetActive(false);
    }
    
    public void SetFullscreen(bool isFullscreen)
    {
            // Unlike Awake, only the mode is set here; the choice is saved as 1 or 0 to match how
            // Awake reads it.
            if (isFullscreen)
                Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
            else
                Screen.fullScreenMode = FullScreenMode.MaximizedWindow;
            PlayerPrefs.SetInt("fullscreen", isFullscreen ? 1 : 0);
    }

    public void ChangeFPS(int fps)
    {
        // The cap is saved and applied only when it changes.
        if (fps != selectedFPS)
        {
            selectedFPS = fps;
            PlayerPrefs.SetInt("fpsCap", selectedFPS);
            Application.targetFrameRate = selectedFPS;
        }
    }
}
