/*
 * Aims the player's sword toward PointerPosition and applies its hits. Attack starts the animation
 * and the swing sound and sets the shared PlayerState.IsAttacking flag. DetectColliders damages
 * every Health within PlayerState.swordRadius except the player's. ResetIsAttacking clears the
 * flag, and the trail methods switch trail emission on and off.
 */
using UnityEngine;

public class WeaponParent : MonoBehaviour
{
    public Vector2 PointerPosition { get; set; }
    public Animator animator;
    public Transform circleOrigin;
    public WeaponScript weaponScript;

    [SerializeField] private TrailRenderer trail;
    [SerializeField] private AudioSource swordSwing;

    public void ResetIsAttacking()
    {
        PlayerState.IsAttacking = false;
    }

    private void Update()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
        // Aiming is skipped while paused. Scale y is set to -1 when pointing left so the sprite is
        // not drawn upside down, and an exactly vertical direction keeps the previous flip.
        Vector2 direction = (PointerPosition - (Vector2)transform.position).normalized;
        transform.right = direction;

        Vector2 scale = transform.localScale;
        if (direction.x < 0)
        {
            scale.y = -1;
        }
        else if (direction.x > 0)
        {
            scale.y = 1;
        }
        transform.localScale = scale;
    }

    public void Attack()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
        animator.SetTrigger("Attack");
        swordSwing.Play();
        PlayerState.IsAttacking = true;
    }

    // window for editor
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(circleOrigin == null ? Vector3.zero : circleOrigin.position, PlayerState.swordRadius);
    }
    public void DetectColliders()
    {

        foreach (Collider2D collider2D in Physics2D.OverlapCircleAll(circleOrigin.position, PlayerState.swordRadius))
        {
            Health h;
            // The assignment inside the if relies on Unity objects converting to false when
            // missing, so colliders without Health are skipped. Objects named "Player" are never
            // hit, and the recorded sword damage grows by swordDamage for each hit. The weapon's
            // grandparent object is passed as the source of the hit.
            if (h = collider2D.GetComponent<Health>())
            {
                if (collider2D.name != "Player")
                {
                    PlayerState.currentGun = "sword";
                    h.GetHit(PlayerState.swordDamage, transform.parent.parent.gameObject);
                    PlayerState.recordSwordDamage += PlayerState.swordDamage;
                }
            }
        }
    }

    public void SetTrailOn()
    {
        trail.emitting = true;
    }

    public void SetTrailOff()
    {
        trail.emitting = false;
    }
}
