/*
 * Defines an upgrade asset, created from the Upgrade asset menu, that pairs display data with one
 * stat and an amount. ApplyChanges adds valueChange to the matching PlayerState field. For the two
 * health stats it also refreshes the Health component on the object named Player. It writes
 * nothing to PlayerPrefs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Upgrade", menuName = "Upgrade")]
public class PowerUp : ScriptableObject
{
    public string name;
    public string description;
    public Sprite sprite;
    [System.Serializable]
    public enum statChange
    {
        sword,
        bow,
        speed,
        healthAdd,
        healthBoost,
        arrowSpeed,
        swordRadius,
        bowPierce
    }

    public statChange stat;
    /// <summary>
    /// Stored as a float; the integer stats truncate it, so 1.9 adds 1, while speed and swordRadius
    /// take it whole.
    /// </summary>
    public float valueChange;

    public void ApplyChanges()
    {
        switch(stat)
        {
            case statChange.sword:
                PlayerState.swordDamage += (int)valueChange;
                break;
            case statChange.bow:
                PlayerState.bowDamage += (int)valueChange;
                break;
            case statChange.speed:
                PlayerState.maxSpeed += valueChange;
                break;
            case statChange.healthAdd:
                PlayerState.maxHealth += (int)valueChange;
                Health health = GameObject.Find("Player").GetComponent<Health>();
                health.SetHealthValues();
                health.UpdateHealthBar();
                break;
            case statChange.healthBoost:
                // healthBoost raises current health rather than the maximum, and it too needs a
                // GameObject named Player with Health.
                PlayerState.currentHealth += (int)valueChange;
                Health health2 = GameObject.Find("Player").GetComponent<Health>();
                health2.GiveHealth();
                health2.UpdateHealthBar();
                break;
            case statChange.arrowSpeed:
                PlayerState.arrowSpeed += (int)valueChange;
                break;
            case statChange.swordRadius:
                PlayerState.swordRadius += valueChange;
                break;
            case statChange.bowPierce:
                PlayerState.bowPierce += (int)valueChange;
                break;
            default:
                break;
        }
    }

}
