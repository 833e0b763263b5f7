/*
 * Fills the end-of-run statistics screen from the run totals kept in PlayerState, and its Continue
 * button fires the level-start trigger on the animator of the object named "Image".
 */
using TMPro;
using UnityEngine;

public class RecordManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI txtSwordKills;
    [SerializeField] private TextMeshProUGUI txtBowKills;
    [SerializeField] private TextMeshProUGUI txtSwordDamage;
    [SerializeField] private TextMeshProUGUI txtBowDamage;
    [SerializeField] private TextMeshProUGUI txtTotalKills;
    [SerializeField] private TextMeshProUGUI txtTotalDamage;
    [SerializeField] private TextMeshProUGUI txtTimer;
    [SerializeField] private TextMeshProUGUI txtGetTimer;
    [SerializeField] private TextMeshProUGUI txtSouls;

    /// <summary>
    /// Writes the combined totals back into PlayerState before showing them. Souls are not tracked
    /// directly but are computed as soulsPerKill times total kills, so 3 per kill and 12 kills show
    /// 'Souls Collected: 36'.
    /// </summary>
    public void SetValues()
    {
        PlayerState.recordTotalDamage = PlayerState.recordSwordDamage + PlayerState.recordBowDamage;
        PlayerState.recordTotalKills = PlayerState.recordBowKills + PlayerState.recordSwordKills;

        txtSwordKills.text = "Kills:" + PlayerState.recordSwordKills.ToString();
        txtBowKills.text = "Kills:" + PlayerState.recordBowKills.ToString();
        txtSwordDamage.text = "Damage:" + PlayerState.recordSwordDamage.ToString();
        txtBowDamage.text = "Damage:" + PlayerState.recordBowDamage.ToString();
        txtTotalKills.text = PlayerState.recordTotalKills.ToString();
        txtTotalDamage.text = PlayerState.recordTotalDamage.ToString();
        // Copies whatever the running timer label shows now, so the displayed time is the one at
        // the moment SetValues is called.
        txtTimer.text = txtGetTimer.text;
        txtSouls.text = "Souls Collected: " + (PlayerState.soulsPerKill * PlayerState.recordTotalKills).ToString();
    }
    public void Continue()
    {
        // GameObject.Find returns only an active object with this name and null otherwise, which
        // makes the next line throw.
        GameObject imageObject = GameObject.Find("Image");

        Animator imageAnimator = imageObject.GetComponent<Animator>();

        imageAnimator.SetTrigger("startLevel");
    }
}
