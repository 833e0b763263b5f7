using TMPro;
using UnityEngine;

public class DamagePopup : MonoBehaviour
{
    private float moveYSpeed = 1f;
    private float disappearTimer = 1f;

    /// <summary>
    /// Shows the damage where the hit landed; the text rises and is gone after about a second.
    /// </summary>
    public static DamagePopup Create(Vector3 position, int amount)
    {
        GameObject damagePopupObject = new GameObject("DamagePopup");
        damagePopupObject.transform.position = position;
        damagePopupObject.AddComponent<TextMeshPro>().text = amount.ToString();
        return damagePopupObject.AddComponent<DamagePopup>();
    }

    private void Update()
    {
        transform.position += new Vector3(0, moveYSpeed) * Time.deltaTime;
        disappearTimer -= Time.deltaTime;
        if (disappearTimer < 0)
        {
            Destroy(gameObject);
        }
    }
}
