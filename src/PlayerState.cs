/// <summary>
/// The run's shared values. GameManager loads them from PlayerPrefs on every scene load; the shop,
/// the difficulty panel and the power-ups change them.
/// </summary>
public static class PlayerState
{
    public static string gamestyle;
    public static string currentGun;

    public static int soulCoins;
    public static int swordDamage;
    public static int bowDamage;
    public static int maxHealth;
    public static int currentHealth;
    public static int enemyDamage;
    public static int enemyHealth;
    public static int enemySpawnCap;
    public static int soulsPerKill;
    public static int bowPierce;
    public static int arrowSpeed;
    public static int LevelPlayer;
    public static int gameState;

    public static int recordSwordKills;
    public static int recordBowKills;
    public static int recordTotalKills;
    public static int recordSwordDamage;
    public static int recordBowDamage;
    public static int recordTotalDamage;

    public static float swordRadius;
    public static float maxSpeed;
    public static float maxSpeedSave;

    public static bool isPaused;
    public static bool IsAttacking;
}
