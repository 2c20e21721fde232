/*
 * Each frame, sets each checkbox sprite to check[i] or uncheck[i] according to objective i; both
 * sprite arrays need at least as many entries as checkboxRenders.
 */
using UnityEngine;

public class ChecklistController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] checkboxRenders;
    [SerializeField]
    private Sprite[] check;
    [SerializeField]
    private Sprite[] uncheck;

	// Update is called once per frame
	void Update ()
    {
		for (int i = 0; i < checkboxRenders.Length; i++)
        {
            if (Singleton<ObjectiveManager>.Instance.GetObjective(i))
            {
                checkboxRenders[i].sprite = check[i];
            }
            else
            {
                checkboxRenders[i].sprite = uncheck[i];
            }
        }
	}
}
