using UnityEngine;

/// <summary>
/// Chases the player and swings once it is within attack distance. The scene switches it off
/// while the enemy is knocked back and when it dies.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    [SerializeField] private float speed = 2f;
    [SerializeField] private float attackDistance = 1f;
    [SerializeField] private Rigidbody2D rb2d;
    [SerializeField] private WeaponParentEnemy weaponParent;

    private Transform player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    private void Update()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
        weaponParent.PointerPosition = player.position;
    }

    private void FixedUpdate()
    {
        Vector2 toPlayer = player.position - transform.position;
        if (toPlayer.magnitude <= attackDistance)
        {
            rb2d.velocity = Vector2.zero;
            weaponParent.Attack();
        }
        else
        {
            rb2d.velocity = toPlayer.normalized * speed;
        }
    }
}
