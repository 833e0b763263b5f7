/*
 * Copies the assigned PowerUp's sprite, name and description into this card's image and labels, at
 * Start and again on each AddValues call after powerUp is swapped.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class AddValuesToFrame : MonoBehaviour
{
    [SerializeField] public PowerUp powerUp;
    [SerializeField] private Image sprite;
    [SerializeField] private TextMeshProUGUI name;
    [SerializeField] private TextMeshProUGUI description;

    void Start()
    {
        AddValues();
    }

    public void AddValues()
    {
        sprite.sprite = powerUp.sprite;
        name.text = powerUp.name;
        description.text = powerUp.description;
    }
}
