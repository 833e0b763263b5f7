/*
 * Lets the player open the shop. While a collider tagged Player is inside this trigger, a prompt
 * is shown, and pressing F opens the shop UI and disables the player's playerController; leaving
 * the trigger removes the prompt.
 */
using UnityEngine;

public class ShopKeeperScript : MonoBehaviour
{
    [SerializeField] private MessageScript messageScript;
    [SerializeField] private GameObject shopUI;
    [SerializeField] private Transform player;

    [SerializeField] private bool isTrigger = false;

    
    private void Update()
    {
        // Opening the shop disables the player's playerController, and this script never enables
        // it again.
        if (isTrigger && Input.GetKeyDown(KeyCode.F))
        {
            shopUI.SetActive(true);
            player.GetComponent<playerController>().enabled = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the Player tag counts, so other colliders neither set the flag nor touch the
        // prompt.
        if (!collision.transform.CompareTag("Player")) return;
        isTrigger = true;
        if (messageScript != null)
        {
            messageScript.ShowPermanentMessage("Press (F) to open Shop.", 0.05f);
        }
        else
            Debug.LogError("MessageScript reference is null.");
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.transform.CompareTag("Player")) return;
        isTrigger = false;
        if (messageScript != null)
        {
            messageScript.DeleteMessage();
        }
        else
            Debug.LogError("MessageScript reference is null.");
    }
}
