/*
 * Makes an upgrade card react to the pointer: it grows on hover and returns to its Start scale on
 * exit. A left click applies the card's PowerUp, hides the level-up panel and clears
 * PlayerState.isPaused.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverScale : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    private Vector3 originalScale;
    [SerializeField] private GameObject levelUp;
    [SerializeField] private GameObject Frame;

    private PowerUp powerUp;
    void Start()
    {
        originalScale = transform.localScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = originalScale;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // Read at click time, so it picks up whatever GiveRandomUpgrades last assigned to the
            // card.
            powerUp = Frame.GetComponentInChildren<AddValuesToFrame>().powerUp;
            powerUp.ApplyChanges();
            levelUp.SetActive(false);

            PlayerState.isPaused = false;
        }

    }
}
