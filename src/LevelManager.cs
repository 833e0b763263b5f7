/*
 * Collects each child of levelFolder as a level template in Awake, then Start instantiates one
 * picked at random.
 */
using UnityEngine;


public class LevelManager : MonoBehaviour
{   
    [SerializeField]
    private GameObject levelFolder;

    private int totalLevels = 1;

    [SerializeField]
    private GameObject[] levels;

    private void Awake()
    {   
        totalLevels = levelFolder.transform.childCount;
        levels = new GameObject[totalLevels];
        for(int i = 0; i < totalLevels; i++)
        {
            levels[i] = levelFolder.transform.GetChild(i).gameObject;
        }
    }

    private void Start()
    {
        // Integer Random.Range excludes the upper bound: with 3 levels the index is 0, 1 or 2.
        int randomInt = UnityEngine.Random.Range(0, levels.Length);
        Instantiate(levels[randomInt]);


    }
}
