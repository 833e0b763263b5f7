/*
 * Drives a difficulty panel where the player raises or lowers three enemy stats held in
 * PlayerState. Each stat is shown as an offset above a base (health 3, damage 1, spawn cap 5), and
 * soulsPerKill is kept equal to one plus the sum of those offsets. Each Btn method parses its
 * label, moves the stat and soulsPerKill by one together, and writes both to PlayerPrefs.
 * Pointer-down and pointer-up handlers start and stop one coroutine per button, which calls the
 * same Btn method repeatedly while held; a bool flag per button guards it. BtnStart fires the
 * crossfade animator's startLevel trigger and BtnBack hides the panel.
 */
using TMPro;
using UnityEngine;

public class DifficultyUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtValueHealth;
    [SerializeField] private TextMeshProUGUI txtValueDamage;
    [SerializeField] private TextMeshProUGUI txtValueSpanwCap;
    [SerializeField] private Animator crossfade;

    private bool isLessHealthButtonDown = false;
    private bool isMoreHealthButtonDown = false;
    private bool isLessDamageButtonDown = false;
    private bool isMoreDamageButtonDown = false;
    private bool isLessSpawnCapButtonDown = false;
    private bool isMoreSpawnCapButtonDown = false;

    /// <summary>
    /// Seconds a button must be held before the first repeated step.
    /// </summary>
    private float initialDelay = 0.5f;
    private float repeatRate = 0.1f;
    /// <summary>
    /// Each hold starts from repeatRate, and each repeat shortens its next wait: 0.02, 0.004,
    /// 0.0008 s.
    /// </summary>
    private float repeatRateMultiplier = 0.2f;

    /// <summary>
    /// Handles kept so each ButtonUp can stop the exact coroutine its ButtonDown started.
    /// </summary>
    private Coroutine lessHealthCoroutine, moreHealthCoroutine;
    private Coroutine lessDamageCoroutine, moreDamageCoroutine;
    private Coroutine lessSpawnCapCoroutine, moreSpawnCapCoroutine;

    private void Start()
    {
        // Labels show the offset from each base, not the stat itself; for example enemyHealth 7
        // shows "+4". The leading plus sign can stay because int.Parse accepts it when the Btn
        // methods read the label back.
        txtValueHealth.text = "+" + (PlayerState.enemyHealth - 3).ToString();
        txtValueDamage.text = "+" + (PlayerState.enemyDamage - 1).ToString();
        txtValueSpanwCap.text = "+" + (PlayerState.enemySpawnCap - 5).ToString();

        // Recomputed from the three stats rather than read back, so any saved value is replaced;
        // for example health 7, damage 2 and spawn cap 5 give 1 + 4 + 1 + 0 = 6 souls per kill.
        PlayerState.soulsPerKill = 1 + (PlayerState.enemyHealth - 3) + (PlayerState.enemyDamage - 1) + (PlayerState.enemySpawnCap - 5);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }
    public void BtnLessHealth()
    {
        // The label, not PlayerState, is what gets bounded, so the offset stays within 0 to 999;
        // at "+0" the press is ignored and nothing is saved.
        if (int.Parse(txtValueHealth.text) <= 0) return;
        txtValueHealth.text = "+" + (int.Parse(txtValueHealth.text) - 1).ToString();
        PlayerState.enemyHealth--;
        // soulsPerKill moves in step with the stat, so it keeps matching the formula in Start
        // without being recomputed.
        PlayerState.soulsPerKill--;
        // Both keys are saved on every step, so a held button writes PlayerPrefs on each repeat.
        PlayerPrefs.SetInt("enemyHealth", PlayerState.enemyHealth);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }

    public void BtnMoreHealth()
    {
        // Upper bound 999 on the offset; with base 3 this caps enemyHealth at 1002.
        if (int.Parse(txtValueHealth.text) >= 999) return;
        txtValueHealth.text = "+" + (int.Parse(txtValueHealth.text) + 1).ToString();
        PlayerState.enemyHealth++;
        PlayerState.soulsPerKill++;
        PlayerPrefs.SetInt("enemyHealth", PlayerState.enemyHealth);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }

    public void BtnLessDamage()
    {
        // Same pattern as health with base 1, so "+0" corresponds to enemyDamage 1.
        if (int.Parse(txtValueDamage.text) <= 0) return;
        txtValueDamage.text = "+" + (int.Parse(txtValueDamage.text) - 1).ToString();
        PlayerState.enemyDamage--;
        PlayerState.soulsPerKill--;
        PlayerPrefs.SetInt("enemyDamage", PlayerState.enemyDamage);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }
    public void BtnMoreDamage()
    {
        if (int.Parse(txtValueDamage.text) >= 999) return;
        txtValueDamage.text = "+" + (int.Parse(txtValueDamage.text) + 1).ToString();
        PlayerState.enemyDamage++;
        PlayerState.soulsPerKill++;
        PlayerPrefs.SetInt("enemyDamage", PlayerState.enemyDamage);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);

    }

    public void BtnLessSpanwCap()
    {
        // Base 5 here, so "+0" corresponds to enemySpawnCap 5 and the largest reachable value is
        // 1004.
        if (int.Parse(txtValueSpanwCap.text) <= 0) return;
        txtValueSpanwCap.text = "+" + (int.Parse(txtValueSpanwCap.text) - 1).ToString();
        PlayerState.enemySpawnCap--;
        PlayerState.soulsPerKill--;
        PlayerPrefs.SetInt("enemySpawnCap", PlayerState.enemySpawnCap);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }

    public void BtnMoreSpanwCap()
    {
        if (int.Parse(txtValueSpanwCap.text) >= 999) return;
        txtValueSpanwCap.text = "+" + (int.Parse(txtValueSpanwCap.text) + 1).ToString();
        PlayerState.enemySpawnCap++;
        PlayerState.soulsPerKill++;
        PlayerPrefs.SetInt("enemySpawnCap", PlayerState.enemySpawnCap);
        PlayerPrefs.SetInt("soulsPerKill", PlayerState.soulsPerKill);
    }

    public void BtnBack()
    {
        // Hides the panel only; the stats already chosen stay in PlayerState and PlayerPrefs.
        gameObject.SetActive(false);
    }

    public void BtnStart()
    {
        // Only starts the animator transition; no scene is loaded in this method.
        crossfade.SetTrigger("startLevel");
    }

    // Public methods for button events
    public void OnLessHealthButtonDown()
    {
        // The flag keeps a second press from starting a second coroutine for the same button while
        // one is still running.
        if (!isLessHealthButtonDown)
        {
            // Setting the flag after StartCoroutine works because the coroutine's first action is
            // a yield, so it reads the flag only after this method returns.
            lessHealthCoroutine = StartCoroutine(RepeatInvokeLessHealth());
            isLessHealthButtonDown = true;
        }
    }

    public void OnLessHealthButtonUp()
    {
        if (isLessHealthButtonDown)
        {
            // Stopping the coroutine ends repeats at once, and clearing the flag lets the next
            // press start a fresh coroutine with the wait reset to repeatRate.
            if (lessHealthCoroutine != null) StopCoroutine(lessHealthCoroutine);
            isLessHealthButtonDown = false;
        }
    }

    public void OnMoreHealthButtonDown()
    {
        if (!isMoreHealthButtonDown)
        {
            moreHealthCoroutine = StartCoroutine(RepeatInvokeMoreHealth());
            isMoreHealthButtonDown = true;
        }
    }

    public void OnMoreHealthButtonUp()
    {
        if (isMoreHealthButtonDown)
        {
            if (moreHealthCoroutine != null) StopCoroutine(moreHealthCoroutine);
            isMoreHealthButtonDown = false;
        }
    }

    public void OnLessDamageButtonDown()
    {
        if (!isLessDamageButtonDown)
        {
            lessDamageCoroutine = StartCoroutine(RepeatInvokeLessDamage());
            isLessDamageButtonDown = true;
        }
    }

    public void OnLessDamageButtonUp()
    {
        if (isLessDamageButtonDown)
        {
            if (lessDamageCoroutine != null) StopCoroutine(lessDamageCoroutine);
            isLessDamageButtonDown = false;
        }
    }

    public void OnMoreDamageButtonDown()
    {
        if (!isMoreDamageButtonDown)
        {
            moreDamageCoroutine = StartCoroutine(RepeatInvokeMoreDamage());
            isMoreDamageButtonDown = true;
        }
    }

    public void OnMoreDamageButtonUp()
    {
        if (isMoreDamageButtonDown)
        {
            if (moreDamageCoroutine != null) StopCoroutine(moreDamageCoroutine);
            isMoreDamageButtonDown = false;
        }
    }

    public void OnLessSpawnCapButtonDown()
    {
        if (!isLessSpawnCapButtonDown)
        {
            lessSpawnCapCoroutine = StartCoroutine(RepeatInvokeLessSpawnCap());
            isLessSpawnCapButtonDown = true;
        }
    }

    public void OnLessSpawnCapButtonUp()
    {
        if (isLessSpawnCapButtonDown)
        {
            if (lessSpawnCapCoroutine != null) StopCoroutine(lessSpawnCapCoroutine);
            isLessSpawnCapButtonDown = false;
        }
    }

    public void OnMoreSpawnCapButtonDown()
    {
        if (!isMoreSpawnCapButtonDown)
        {
            moreSpawnCapCoroutine = StartCoroutine(RepeatInvokeMoreSpawnCap());
            isMoreSpawnCapButtonDown = true;
        }
    }

    public void OnMoreSpawnCapButtonUp()
    {
        if (isMoreSpawnCapButtonDown)
        {
            if (moreSpawnCapCoroutine != null) StopCoroutine(moreSpawnCapCoroutine);
            isMoreSpawnCapButtonDown = false;
        }
    }

    // Coroutine functions
    private System.Collections.IEnumerator RepeatInvokeLessHealth()
    {
        // While the button is held, the first repeat comes after initialDelay (0.5 s). After that
        // there is one step per wait, each shorter than the last, until release clears the flag.
        yield return new WaitForSeconds(initialDelay);
        // currentRepeatRate is local, so each new hold restarts the speed-up from repeatRate.
        float currentRepeatRate = repeatRate;
        while (isLessHealthButtonDown)
        {
            BtnLessHealth();
            // The rate is multiplied before the wait, so the first pause after a step is 0.1 × 0.2
            // = 0.02 s and the 0.1 value itself is never waited on.
            currentRepeatRate *= repeatRateMultiplier;
            // A wait shorter than a frame still lasts until the next frame, so after a few repeats
            // the value moves about one step per frame until the bound check in the Btn method
            // turns further steps into no-ops.
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

    private System.Collections.IEnumerator RepeatInvokeMoreHealth()
    {
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isMoreHealthButtonDown)
        {
            BtnMoreHealth();
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

    private System.Collections.IEnumerator RepeatInvokeLessDamage()
    {
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isLessDamageButtonDown)
        {
            BtnLessDamage();
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

    private System.Collections.IEnumerator RepeatInvokeMoreDamage()
    {
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isMoreDamageButtonDown)
        {
            BtnMoreDamage();
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

    private System.Collections.IEnumerator RepeatInvokeLessSpawnCap()
    {
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isLessSpawnCapButtonDown)
        {
            BtnLessSpanwCap();
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }

    private System.Collections.IEnumerator RepeatInvokeMoreSpawnCap()
    {
        yield return new WaitForSeconds(initialDelay);
        float currentRepeatRate = repeatRate;
        while (isMoreSpawnCapButtonDown)
        {
            // Calls the same public handler a single tap uses, so bounds, soulsPerKill and saving
            // behave identically when held.
            BtnMoreSpanwCap();
            currentRepeatRate *= repeatRateMultiplier;
            yield return new WaitForSeconds(currentRepeatRate);
        }
    }
}
