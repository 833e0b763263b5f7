/*
 * Shows the Difficulty panel when an object named Player enters this trigger, and loads the scene
 * named Level when ChangeLevel is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartLevel : MonoBehaviour
{
    [SerializeField] private GameObject Difficulty;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Player")
        {
            Difficulty.SetActive(true);
        }
    }

    public void ChangeLevel()
    {
        SceneManager.LoadScene("Level");
    }
}
