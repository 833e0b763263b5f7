/*
 * Drives the player from Input System actions. Update reads the move vector and the mouse, giving
 * the mouse's world position to both weapon parents for aiming; FixedUpdate turns the move vector
 * into velocity, the moving animation flag and a sprite flip toward the cursor. Fire presses go to
 * whichever weapon is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;


public class playerController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public Rigidbody2D rb;
    Vector2 moveDirection = Vector2.zero;

    public PlayerInputActions playerControls;


    public Transform center, sword,playerGrap;

    private Vector2 mousePos;


    public Vector3 offset;

    public Animator animator;

    InputAction move, fire;


    private WeaponParent weaponParent;

    private BowParent bowParent;

    


    private void Awake()
    {
        // Created in Awake because OnEnable, which Unity calls right after, reads its actions.
        playerControls = new PlayerInputActions();



        weaponParent = GetComponentInChildren<WeaponParent>();
        bowParent = GetComponentInChildren<BowParent>();
    
    }

    private void OnEnable()
    {
        move = playerControls.Player.Move;
        move.Enable();

        fire = playerControls.Player.Fire;
        fire.Enable();
        // Each fire press goes to the active weapon's Attack.
        fire.performed += Fire;
    }

    private void OnDisable()
    {
        move.Disable();
        fire.Disable();
        // Matches the += in OnEnable; each enable adds the handler again, so without this a
        // re-enabled player would attack twice per press.
        fire.performed -= Fire;
    }


    void Update()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mousePlayerPosition = new Vector2(pos.x, pos.y);
        mousePos = Input.mousePosition;
        moveDirection = move.ReadValue<Vector2>();


        weaponParent.PointerPosition = mousePlayerPosition;
        bowParent.PointerPosition = mousePlayerPosition;
    }


    private void FixedUpdate()
    {
        // Speed comes from PlayerState.maxSpeed, not moveSpeed: input (1, 0) with maxSpeed 4 gives
        // velocity (4, 0).
        rb.velocity = new Vector2(moveDirection.x * PlayerState.maxSpeed, moveDirection.y * PlayerState.maxSpeed);
        if ((moveDirection.x != 0) || (moveDirection.y != 0))
            animator.SetBool("isMoving", true);
        else
            animator.SetBool("isMoving", false);


        Vector3 playerPos = Camera.main.WorldToScreenPoint(playerGrap.position);

        // Both values are screen pixels, so the sprite faces left whenever the cursor is left of
        // the player on screen.
        if (mousePos.x < playerPos.x)
        {
            playerGrap.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            playerGrap.GetComponent<SpriteRenderer>().flipX = false;
        }


    }

    private void Fire(InputAction.CallbackContext context)
    {
        if (bowParent.gameObject.activeInHierarchy)
            bowParent.Attack();
        else
            weaponParent.Attack();
    }

}
