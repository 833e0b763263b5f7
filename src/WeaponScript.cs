/*
 * Holds the children of weaponHolder as selectable weapons, with one active at a time. Start
 * collects them and activates the first. Update steps forward with E and back with Q without
 * wrapping, and does nothing while an attack is running or the game is paused.
 */
using UnityEngine;
using TMPro;

public class WeaponScript : MonoBehaviour
{
    public int currentWeaponIndex;
    private int totalWeapons = 1;
    public GameObject[] weapons;
    public GameObject weaponHolder;
    public GameObject currentGun;

    void Start()
    {
        // weaponHolder needs at least one child, since weapons[0] is activated without a check.
        totalWeapons = weaponHolder.transform.childCount;
        weapons = new GameObject[totalWeapons];

        for (int i = 0; i < totalWeapons; i++)
        {
            weapons[i] = weaponHolder.transform.GetChild(i).gameObject;
            weapons[i].SetActive(false);
        }

        weapons[0].SetActive(true);
        currentGun = weapons[0];
        currentWeaponIndex = 0;

    }

    void Update()
    {
        // Switching is locked while IsAttacking is set, so the flag must be cleared through
        // ResetIsAttacking before the weapon can change.
        if (PlayerState.IsAttacking)
        {
            return;
        }
        if (PlayerState.isPaused)
        {
            return;
        }


        if (Input.GetKeyDown(KeyCode.E))
        {
            if (currentWeaponIndex < totalWeapons - 1)
            {
                PlayerState.IsAttacking = false;
                // Only a forward switch restores maxSpeed from maxSpeedSave; switching back with Q
                // leaves speed unchanged.
                PlayerState.maxSpeed = PlayerState.maxSpeedSave;
                weapons[currentWeaponIndex].SetActive(false);
                currentWeaponIndex += 1;
                weapons[currentWeaponIndex].SetActive(true);
                currentGun = weapons[currentWeaponIndex];
            }
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (currentWeaponIndex > 0)
            {
                PlayerState.IsAttacking = false;
                weapons[currentWeaponIndex].SetActive(false);
                currentWeaponIndex -= 1;
                weapons[currentWeaponIndex].SetActive(true);
                currentGun = weapons[currentWeaponIndex];
            }
        }
    }
}
