using UnityEngine;

/// <summary>
/// Flies toward the aim at PlayerState.arrowSpeed and hits every Health but the shooter's, up to
/// PlayerState.bowPierce of them. It is gone after 3 s.
/// </summary>
public class Arrow : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb2d;

    private GameObject shooter;
    private int hits;

    public void Shoot(Vector2 target, GameObject sender)
    {
        shooter = sender;
        Vector2 direction = (target - (Vector2)transform.position).normalized;
        transform.right = direction;
        // One Force push: 1000 gives 20 units per second.
        rb2d.AddForce(direction * PlayerState.arrowSpeed);
        Destroy(gameObject, 3f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Health health = collision.GetComponent<Health>();
        if (health == null || collision.gameObject == shooter || hits >= PlayerState.bowPierce)
        {
            return;
        }
        // Kills are credited by the equipped weapon's name, so the bow claims this hit.
        PlayerState.currentGun = "bow";
        health.GetHit(PlayerState.bowDamage, shooter);
        PlayerState.recordBowDamage += PlayerState.bowDamage;

        hits++;
        if (hits >= PlayerState.bowPierce)
        {
            Destroy(gameObject);
        }
    }
}
