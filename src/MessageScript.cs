/*
 * Types text into a TextMeshPro label one character at a time, holds it, then erases it at ten
 * times the typing speed. Every entry point shares showMessageCoroutine, so starting or deleting a
 * message first stops the one in progress; the coroutine clears the field when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MessageScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txtMessage;

    [SerializeField]
    private float delayBetweenCharacters = 0.1f;

    [SerializeField]
    private float displayDuration = 3f;

    private Coroutine showMessageCoroutine;

    [SerializeField]
    private bool isLevel;

    private void Start()
    {
        if (isLevel)
        {
            // This 32-character hint at 0.05 seconds types in 1.6 seconds, stays for 3 more by
            // default and erases in about 0.16.
            ShowPermanentMessage("Press 'Q' & 'E' to change Weapon", 0.05f);
        }
    }

    public void ShowMessage(string text)
    {
        if (showMessageCoroutine != null)
        {
            StopCoroutine(showMessageCoroutine);
        }
        showMessageCoroutine = StartCoroutine(ShowMessageWithEffect(text, delayBetweenCharacters, displayDuration));
    }

    /// <summary>
    /// Also erases after displayDuration; unlike ShowMessage it stores typingDelay in
    /// delayBetweenCharacters, so later ShowMessage calls type at that speed.
    /// </summary>
    public void ShowPermanentMessage(string text, float typingDelay = 0.05f)
    {
        if (showMessageCoroutine != null)
        {
            StopCoroutine(showMessageCoroutine);
        }

        delayBetweenCharacters = typingDelay;
        showMessageCoroutine = StartCoroutine(ShowMessageWithEffect(text, delayBetweenCharacters, displayDuration));
    }


    public void DeleteMessage()
    {
        if (showMessageCoroutine != null)
        {
            StopCoroutine(showMessageCoroutine);
        }
        txtMessage.text = "";
        showMessageCoroutine = null;
    }

    private IEnumerator ShowMessageWithEffect(string text, float delayBetweenCharacters, float displayDuration)
    {
        int currentCharacterIndex = 0;
        txtMessage.text = "";

        while (currentCharacterIndex < text.Length)
        {
            txtMessage.text += text[currentCharacterIndex];
            currentCharacterIndex++;
            yield return new WaitForSeconds(delayBetweenCharacters);
        }

        yield return new WaitForSeconds(displayDuration);

        // Removes one character per step, text.Length steps in all; an empty string skips both
        // loops and only waits.
        currentCharacterIndex = text.Length - 1;
        while (currentCharacterIndex >= 0)
        {
            txtMessage.text = txtMessage.text.Substring(0, txtMessage.text.Length - 1);
            currentCharacterIndex--;
            yield return new WaitForSeconds(delayBetweenCharacters * 0.1f);
        }

        showMessageCoroutine = null;
    }
}
