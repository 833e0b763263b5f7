/*
 * Sets up a run when the scene loads: picks a random tile style, raises each persisted upgrade in
 * PlayerPrefs to its floor, copies the values into the static PlayerState, and resets per-run
 * counters and the starting weapon. Because this runs in Awake, the values are in place before
 * Start methods such as Health.Start and LevelGenerator.Start read them, for objects present at
 * load. Update then turns PlayerState.isPaused into the global time scale every frame.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private void Awake()
    {   
        // Float Random.Range includes both ends, so the <= 0.5 test gives each style about half
        // the runs; LevelGenerator maps the string to a tile set.
        if(Random.Range(0f,1f) <= 0.5f)
        {
            PlayerState.gamestyle = "tundra";
        }
        else
        {
            PlayerState.gamestyle = "forest";
        }

        // first time - > assign default values
        if (PlayerPrefs.GetInt("swordDamage") < 1)
        {
            // GetInt returns 0 for a missing key, so a first run writes each floor; a saved value
            // below its floor, such as a maxHealth of 3, is raised to 5 as well.
            PlayerPrefs.SetInt("swordDamage", 1);
        }

        if (PlayerPrefs.GetInt("bowDamage") < 1)
        {
            PlayerPrefs.SetInt("bowDamage", 1);
        }

        if (PlayerPrefs.GetInt("maxHealth") < 5)
        {
            PlayerPrefs.SetInt("maxHealth", 5);
        }

        if (PlayerPrefs.GetInt("enemyDamage") < 1)
        {
            PlayerPrefs.SetInt("enemyDamage", 1);
        }
        if (PlayerPrefs.GetInt("enemyHealth") < 3)
        {
            PlayerPrefs.SetInt("enemyHealth", 3);
        }
        if (PlayerPrefs.GetInt("enemySpawnCap") < 5)
        {
            PlayerPrefs.SetInt("enemySpawnCap", 5);
        }

        if (PlayerPrefs.GetInt("soulsPerKill") < 1)
        {
            PlayerPrefs.SetInt("soulsPerKill", 1);
        }

        if (PlayerPrefs.GetFloat("swordRadius") < 1.0f)
        {
            PlayerPrefs.SetFloat("swordRadius", 1.0f);
        }

        if (PlayerPrefs.GetFloat("maxSpeed") < 4)
        {
            PlayerPrefs.SetFloat("maxSpeed", 4);
        }

        if (PlayerPrefs.GetInt("bowPierce") < 1)
        {
            PlayerPrefs.SetInt("bowPierce", 1);
        }


        // assign Playerstate values
        PlayerState.soulCoins = PlayerPrefs.GetInt("soulCoins");
        PlayerState.swordDamage = PlayerPrefs.GetInt("swordDamage");
        PlayerState.bowDamage = PlayerPrefs.GetInt("bowDamage");
        PlayerState.maxHealth = PlayerPrefs.GetInt("maxHealth");
        PlayerState.enemyDamage = PlayerPrefs.GetInt("enemyDamage");
        PlayerState.enemyHealth = PlayerPrefs.GetInt("enemyHealth");
        PlayerState.enemySpawnCap = PlayerPrefs.GetInt("enemySpawnCap");
        PlayerState.soulsPerKill = PlayerPrefs.GetInt("soulsPerKill");
        PlayerState.swordRadius = PlayerPrefs.GetFloat("swordRadius");
        PlayerState.maxSpeed = PlayerPrefs.GetFloat("maxSpeed");
        PlayerState.bowPierce = PlayerPrefs.GetInt("bowPierce");

        PlayerState.arrowSpeed = 1000;
        PlayerState.LevelPlayer = 0;
        // Copies the speed after the floor above was applied, so on a first run both fields hold
        // 4.
        PlayerState.maxSpeedSave = PlayerState.maxSpeed;

        // set all records to default value
        PlayerState.recordSwordKills = 0;
        PlayerState.recordBowKills = 0;
        PlayerState.recordTotalKills = 0;

        PlayerState.recordSwordDamage = 0;
        PlayerState.recordBowDamage = 0;
        PlayerState.recordTotalDamage = 0;


        // Health files kills under recordSwordKills while this reads "sword".
        PlayerState.currentGun = "sword";
    }

    private void Update()
    {
        // Time scale 0 halts FixedUpdate physics and scaled WaitForSeconds waits, so knockback
        // resets and typed messages stall until isPaused clears.
        if (PlayerState.isPaused)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

}
