/*
 * Hides every object in the list on wake when the stored user age is below minus two.
 */
using UnityEngine;

public class AgeFilteredContent : MonoBehaviour
{
    public GameObject[] gameobjects;

    void Awake()
    {
        if (GameData.Instance.userAge < -2)
        {
            foreach (GameObject go in gameobjects)
            {
                go.SetActive(false);
            }
        }
    }
}
