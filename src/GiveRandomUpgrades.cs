/*
 * Fills each upgrade card under this object with a randomly picked PowerUp and refreshes its
 * display; the same PowerUp can land on several cards.
 */
using UnityEngine;

public class GiveRandomUpgrades : MonoBehaviour
{
    [SerializeField] private PowerUp[] powerUps;

    // Gives every frame on level up screen random upgrades
    public void GiveValues()
    {
        int childCount = transform.childCount;

        for(int i = 0; i<childCount; i++)
        {
            AddValuesToFrame addValues = transform.GetChild(i).GetChild(0).GetComponent<AddValuesToFrame>();
            // The int overload of Range excludes the upper bound, so indices run from 0 to Length
            // − 1; powerUps must not be empty.
            int randomID = Random.Range(0, powerUps.Length);
            addValues.powerUp = powerUps[randomID];
            addValues.AddValues();
        }
    }
}
