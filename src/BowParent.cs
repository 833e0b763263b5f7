using UnityEngine;

/// <summary>
/// The player's second weapon, beside SwordParent under WeaponHolder. It aims as WeaponParent does
/// and shoots an arrow at the pointer.
/// </summary>
public class BowParent : MonoBehaviour
{
    public Vector2 PointerPosition { get; set; }

    [SerializeField] private GameObject arrowPrefab;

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
    }

    public void Attack()
    {
        if (PlayerState.isPaused)
        {
            return;
        }
        GameObject arrow = Instantiate(arrowPrefab, transform.position, Quaternion.identity);
        arrow.GetComponent<Arrow>().Shoot(PointerPosition, transform.parent.parent.gameObject);
    }
}
