/*
 * Controls the shop overlay. It starts hidden with the coin count shown, LeaveShop hides it and
 * re-enables the player's playerController, and the two arrow buttons swap between two upgrade
 * pages.
 */
using UnityEngine;
using TMPro;

public class ShopUIController : MonoBehaviour
{
    [SerializeField] private GameObject shopUI;
    [SerializeField] private GameObject player;
    [SerializeField] private TextMeshProUGUI coinsText;
    [SerializeField] private GameObject firstUpgrades;
    [SerializeField] private GameObject secondUpgrades;
    [SerializeField] private GameObject rightButton;
    [SerializeField] private GameObject leftButton;



    // Start is called before the first frame update
    void Start()
    {
        shopUI.SetActive(false);
        // The coin text is set only here, once, at start.
        coinsText.text = PlayerState.soulCoins.ToString();
    }

    public void LeaveShop()
    {
        shopUI.SetActive(false);
        player.GetComponentInChildren<playerController>().enabled = true;
    }

    /// <summary>
    /// Each arrow hides itself and shows the other, so only the arrow that leads to the hidden page
    /// is visible.
    /// </summary>
    public void BtnRight()
    {
        rightButton.SetActive(false);
        leftButton.SetActive(true);
        firstUpgrades.SetActive(false);
        secondUpgrades.SetActive(true);
    }

    public void BtnLeft()
    {
        rightButton.SetActive(true);
        leftButton.SetActive(false);
        firstUpgrades.SetActive(true);
        secondUpgrades.SetActive(false);
    }
}
