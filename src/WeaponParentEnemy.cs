/*
 * The enemy version of the weapon's aiming and hit logic. It turns toward PointerPosition and
 * attacks only while the WeaponScript's current weapon is named "SwordParent". attackBlocked
 * limits the attack rate, and a coroutine clears it after delay seconds. DetectColliders damages
 * only the object named "Player" within radius, using PlayerState.enemyDamage. It sets the same
 * static PlayerState.IsAttacking flag as the player's weapon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponParentEnemy : MonoBehaviour
{
    public Vector2 PointerPosition { get; set; }
    public Animator animator;

    private bool attackBlocked;

    public Transform circleOrigin;
    public float radius;
    public WeaponScript weaponScript;

    [SerializeField] private TrailRenderer trail;

    public float delay = 0.3f;
    [SerializeField] private float timeForEachAttack = 1.5f;
    [SerializeField] private bool startTimer;

    /// <summary>
    /// The countdown for startTimer; ResetIsAttacking reloads it to timeForEachAttack.
    /// </summary>
    float time;

    public void ResetIsAttacking()
    {
        PlayerState.IsAttacking = false;
        time = timeForEachAttack;
    }

    private void Update()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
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

        // While startTimer is set, time counts down on each unpaused frame, and the flag clears
        // once time is no longer above zero.
        if (startTimer)
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                return;
            }
            startTimer = false;
        }
        
    }

    public void Attack()
    {
        // Überprüfen, ob die ausgerüstete Waffe ein Nahkampf-Schwert ist
        if (weaponScript.weapons[weaponScript.currentWeaponIndex].gameObject.name != "SwordParent")
        {
            return;
        }
        // The checks run in the order weapon, block, pause. A successful attack blocks further
        // attacks for delay seconds, 0.3 s by default.
        if (attackBlocked)
        {
            return;
        }
        if (PlayerState.isPaused)
        {
            return;
        }
        animator.SetTrigger("Attack");
        PlayerState.IsAttacking = true;
        attackBlocked = true;

        StartCoroutine(DelayAttack());
    }

    private IEnumerator DelayAttack()
    {
        // WaitForSeconds uses scaled time, so the block lasts longer while Time.timeScale is 0.
        yield return new WaitForSeconds(delay);
        attackBlocked = false;
    }

    // window for editor
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(circleOrigin == null ? Vector3.zero : circleOrigin.position, radius);
    }
    public void DetectColliders()
    {

        foreach (Collider2D collider2D in Physics2D.OverlapCircleAll(circleOrigin.position, radius))
        {
            Health h;
            if (h = collider2D.GetComponent<Health>())
            {
                if (collider2D.name == "Player")
                {
                    // The weapon's grandparent object is passed as the source of the hit, as in
                    // the player's weapon.
                    h.GetHit(PlayerState.enemyDamage, transform.parent.parent.gameObject);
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
