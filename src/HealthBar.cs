/*
 * Shows health on a UI slider; SetMaxHealth rescales the slider and fills it to full.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public Image fill;


    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;

    }
    public void SetHealth(int health)
    {
        slider.value = health;
    }

}
