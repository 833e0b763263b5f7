/*
 * Tracks hit points for an object tagged Player or Enemy and reacts to damage. Start seeds the
 * pool from PlayerState; the player also resizes the shared health bar found under the UI-tagged
 * object. GetHit subtracts damage, plays feedback, then either survives or dies, raising
 * UnityEvents with the sender so other components can react. The remaining public methods reward
 * kills, reset stats on player death, show records, change scene and refresh the bar.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Tilemaps;

public class Health : MonoBehaviour
{
    [SerializeField] private int currentHealth;
    [SerializeField] private int maxHealth;
    public UnityEvent<GameObject> OnHitWithReference, onDeathWithReference;
    [SerializeField] private bool isDead;
    public Animator animator;
    public UnityEvent onBegin, OnDone;
    [SerializeField] private HealthBar healthBar;
    private LevelBar levelBar;
    private Rigidbody2D rb2d;

    private void Awake()
    {
        healthBar = GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<HealthBar>();
        levelBar = GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<LevelBar>();
        rb2d = GetComponent<Rigidbody2D>();
    }
    private void Start()
    {
        // Objects with any other tag keep their serialized values and isDead unchanged.
        if(gameObject.tag == "Player")
        {
            InitializeHealth(PlayerState.maxHealth);
        }
        else if (gameObject.tag == "Enemy")
        {
            InitializeHealthEnemy();
        }
    }
    public void InitializeHealthEnemy()
    {
        currentHealth = PlayerState.enemyHealth;
        maxHealth = PlayerState.enemyHealth;
        isDead = false;
    }
    public void InitializeHealth(int healthValue)
    {
        currentHealth = healthValue;
        maxHealth = healthValue;
        PlayerState.currentHealth = currentHealth;
        healthBar.SetMaxHealth(maxHealth);
        isDead = false;
    }

    public void GetHit(int amount, GameObject sender)
    {   
        // Dead objects ignore further hits, so death events fire once; a hit whose sender is this
        // object is ignored too.
        if (isDead)
        {
            return;
        }
        if (sender == gameObject)
        {
            return;
        }


        // damage on hit
        currentHealth -= amount;
        DamagePopup.Create(gameObject.transform.position, amount);

        // camera shake
        CinemachineShake.Instance.ShakeCamera(2.5f, 0.1f);
        // Health of exactly 0 counts as death: with 3 left, a hit of 2 leaves 1 and survives,
        // while a hit of 3 leaves 0 and takes the death branch.
        animator.SetTrigger("hit");

        // entity gets hit 
        if(currentHealth > 0)
        {
            // receiving hit but not dying
            if (sender.layer != 6)
            {
                healthBar.SetHealth(currentHealth);
                PlayerState.currentHealth = currentHealth;
            }
            else
            {
                // Senders on layer 6 leave the bar alone and instead pass themselves to
                // OnHitWithReference listeners.
                OnHitWithReference?.Invoke(sender);
            }
            
            
        }
        // entity dies from the hit
        else
        {   
            onBegin?.Invoke();
            if (sender.layer != 6)
            {
                healthBar.SetHealth(currentHealth);
            }
            else
            {
                // Kills follow the weapon in PlayerState.currentGun; any other value counts the
                // kill under neither record.
                if(PlayerState.currentGun == "sword")
                {
                    PlayerState.recordSwordKills += 1;
                }
                else if (PlayerState.currentGun == "bow")
                {
                    PlayerState.recordBowKills += 1;
                }  
            }
            onDeathWithReference?.Invoke(sender);
            isDead = true;
            // Zeroing velocity stops any motion, such as an earlier impulse, from carrying the
            // dead body.
            rb2d.velocity = new Vector2(0, 0);
            animator.SetBool("isDead", true);

            

        }

        // Only a Player-tagged object writes its current and max health back to PlayerState here.
        if (gameObject.CompareTag("Player"))
        {
            SaveHealthValues();
        }
        
    }


    public void DeleteOnDeath()
    {
        Destroy(gameObject);
    }
    private void SaveHealthValues()
    {
        PlayerState.currentHealth = currentHealth;
        PlayerState.maxHealth = maxHealth;
    }

    public void getXpOnDeath()
    {
        // Each call adds 10 XP, soulsPerKill coins and one total kill.
        levelBar.AddXP(10);
        PlayerState.soulCoins += PlayerState.soulsPerKill;
        PlayerState.recordTotalKills += 1;
    }
    public void PlayerDeath()
    {
        // reset stats
        PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
        // soulCoins was written to PlayerPrefs above before this reset; reversing the order would
        // store 200 instead of the earned amount.
        PlayerState.arrowSpeed = 1000;
        PlayerState.swordRadius = 0.68f;
        PlayerState.soulCoins = 200;
        PlayerState.LevelPlayer = 0;
        PlayerState.maxSpeed = 4;
    }

    public void ShowRecord()
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, which the GameObject.Find
        // family skips, so a hidden Record object can be found; with none tagged Record,
        // FirstOrDefault yields null.
        GameObject record = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.CompareTag("Record"));
        record.SetActive(true);
        record.GetComponent<RecordManager>().SetValues();
        record.SetActive(true);
    }

    public void ChangeLevel()
    {
        SceneManager.LoadScene("Lobby");
    }
    public void SpawnerDeath()
    {
        FindObjectOfType<WaveSpawner>().OnEnemyKilled();
    }

    public void SetHealthValues()
    {
        maxHealth = PlayerState.maxHealth;
    }
    public void UpdateHealthBar()
    {
        healthBar.SetMaxHealth(maxHealth);
        healthBar.SetHealth(currentHealth);
    }
    public void GiveHealth()
    {
        // Clamps the PlayerState value to maxHealth, e.g. 7 stored with a max of 5 gives 5; the
        // bar is untouched until UpdateHealthBar runs.
        if(PlayerState.currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        else
        {
            currentHealth = PlayerState.currentHealth;
        }
    }
}
