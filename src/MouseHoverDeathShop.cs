/*
 * Runs one permanent-upgrade button in the shop. Start shows the current level of the PowerUp's
 * stat and a price derived from it. BtnClick spends soulCoins on one level when the shown price is
 * affordable, saves the new stat and coin balance to PlayerPrefs, and rewrites both labels. The
 * price label is where the cost is read from, so each purchase must rewrite it. A click buys once,
 * holding the pointer repeats BtnClick through a coroutine that speeds up until release, and
 * hovering enlarges the button.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;


public class MouseHoverDeathShop : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private Vector3 originalScale;
    [SerializeField] private TextMeshProUGUI numberUpgrade;
    [SerializeField] private TextMeshProUGUI price;
    [SerializeField] private TextMeshProUGUI coins;
    /// <summary>
    /// Only its stat field is read here; valueChange is not used, so each purchase adds exactly one
    /// level.
    /// </summary>
    [SerializeField] private PowerUp powerUp;


    private float initialDelay = 0.5f;
    private float repeatRate = 0.1f; // Initial repeat rate
    private float repeatRateMultiplier = 0.8f;

    private bool isButtonDown = false;

    Coroutine repeatCoroutine;

    void Start()
    {
        originalScale = transform.localScale;

        // The price is the level times a per-stat factor: sword and bow ×10, health ×5, pierce
        // ×100, speed ×10000. For example swordDamage 3 shows "+3" and costs 30.
        switch (powerUp.stat)
        {
            case PowerUp.statChange.sword:
                numberUpgrade.text = "+" + PlayerState.swordDamage;
                price.text = (PlayerState.swordDamage * 10).ToString();
                break;
            case PowerUp.statChange.bow:
                numberUpgrade.text = "+" + PlayerState.bowDamage;
                price.text = (PlayerState.bowDamage * 10).ToString();
                break;
            case PowerUp.statChange.healthAdd:
                numberUpgrade.text = "+" + PlayerState.maxHealth;
                price.text = (PlayerState.maxHealth * 5).ToString();
                break;
            // healthBoost and arrowSpeed set neither label, so both keep their scene text.
            case PowerUp.statChange.healthBoost:
                break;
            case PowerUp.statChange.bowPierce:
                numberUpgrade.text = "+" + PlayerState.bowPierce;
                price.text = (PlayerState.bowPierce * 100).ToString();
                break;
            case PowerUp.statChange.speed:
                numberUpgrade.text = "+" + PlayerState.maxSpeed;
                price.text = (PlayerState.maxSpeed * 10000).ToString();
                break;
            case PowerUp.statChange.arrowSpeed:
                break;
            case PowerUp.statChange.swordRadius:
                numberUpgrade.text = "+" + PlayerState.swordRadius;
                // Rounded because BtnClick parses this text with int.Parse. For example, a radius
                // of 0.5 gives 50000.
                price.text = Mathf.Round(PlayerState.swordRadius * 100000).ToString();
                break;
        }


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
            BtnClick();
        }

    }

    public void BtnClick()
    {
        // Speed purchases stop once maxSpeed reaches 10, before any coins are checked or spent.
        if (powerUp.stat == PowerUp.statChange.speed && PlayerState.maxSpeed >= 10)
            return;

        // Trim drops surrounding whitespace, but the label must still hold a plain integer or
        // int.Parse throws.
        if (PlayerState.soulCoins >= int.Parse(price.text.Trim()))
        {
            // Coins are deducted and saved before the stat changes, and the new balance goes into
            // the shared coins label.
            PlayerState.soulCoins -= int.Parse(price.text.Trim());
            PlayerPrefs.SetInt("soulCoins", PlayerState.soulCoins);
            coins.text = PlayerState.soulCoins.ToString();

            switch (powerUp.stat)
            {
                case PowerUp.statChange.sword:
                    PlayerState.swordDamage++;
                    PlayerPrefs.SetInt("swordDamage", PlayerState.swordDamage);
                    numberUpgrade.text = "+" + PlayerState.swordDamage;
                    price.text = (PlayerState.swordDamage * 10).ToString();
                    break;
                case PowerUp.statChange.bow:
                    PlayerState.bowDamage++;
                    PlayerPrefs.SetInt("bowDamage", PlayerState.bowDamage);
                    numberUpgrade.text = "+" + PlayerState.bowDamage;
                    price.text = (PlayerState.bowDamage * 10).ToString();
                    break;
                case PowerUp.statChange.healthAdd:
                    PlayerState.maxHealth++;
                    // Needs a GameObject named Player with a Health component; SetHealthValues
                    // runs after maxHealth rises, so it sees the new value.
                    Health health = GameObject.Find("Player").GetComponent<Health>();
                    health.SetHealthValues();
                    PlayerPrefs.SetInt("maxHealth", PlayerState.maxHealth);
                    numberUpgrade.text = "+" + PlayerState.maxHealth;
                    price.text = (PlayerState.maxHealth * 5).ToString();
                    break;
                case PowerUp.statChange.healthBoost:
                    break;
                case PowerUp.statChange.bowPierce:
                    PlayerState.bowPierce++;
                    PlayerPrefs.SetInt("bowPierce", PlayerState.bowPierce);
                    numberUpgrade.text = "+" + PlayerState.bowPierce;
                    price.text = (PlayerState.bowPierce * 100).ToString();
                    break;
                case PowerUp.statChange.speed:
                    // maxSpeed is saved with SetFloat; for example 2 becomes 3 and the price
                    // becomes 30000.
                    PlayerState.maxSpeed++;
                    PlayerPrefs.SetFloat("maxSpeed", PlayerState.maxSpeed);
                    numberUpgrade.text = "+" + PlayerState.maxSpeed;
                    price.text = (PlayerState.maxSpeed * 10000).ToString();
                    break;
                case PowerUp.statChange.arrowSpeed:
                    break;
                case PowerUp.statChange.swordRadius:
                    PlayerState.swordRadius++;
                    PlayerPrefs.SetFloat("swordRadius", PlayerState.swordRadius);
                    numberUpgrade.text = "+" + PlayerState.swordRadius;
                    // The price is stepped by 100000 instead of recomputed, which keeps it equal
                    // to radius × 100000: radius 0.5 at price 50000 becomes 1.5 at 150000.
                    price.text = (int.Parse(price.text) + 100000).ToString();
                    break;
            }
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isButtonDown)
        {
            // As in the difficulty panel, the flag is set after StartCoroutine; the coroutine
            // yields at once, so it reads the flag only later.
            repeatCoroutine = StartCoroutine(RepeatInvokeClick());
            isButtonDown = true;
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isButtonDown)
        {
            // Unity also sends OnPointerClick when the release lands on this object, so a hold
            // past initialDelay ends with one more purchase through the click.
            if (repeatCoroutine != null) StopCoroutine(repeatCoroutine);
            isButtonDown = false;

        }
    }

    private IEnumerator RepeatInvokeClick()
    {
        // The first repeated purchase comes 0.5 s after the press.
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isButtonDown)
        {
            BtnClick();
            // Each hold starts from repeatRate and repeats faster: 0.08, 0.064, 0.0512 s.
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

}
