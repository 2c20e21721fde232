/*
 * Shows an end screen that marks each objective as checked or unchecked, and reloads the first
 * scene on the restart key. Start hides the object, and Update runs only while it is active, so
 * restart works only after Draw is called.
 */
using UnityEngine;

public class EndScreenController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] checkboxRenders;
    [SerializeField]
    private Sprite[] check, uncheck;
    
    private void Start()
    {
        //makes sure all end screen gameObjects are disabled at start
        gameObject.SetActive(false);
    }

    public void Draw()
    {
        gameObject.SetActive(true);
        // Index i is shared: objective i, renderer i, and sprite i in check and uncheck, so both
        // sprite arrays need at least as many entries as checkboxRenders.
        for(int i = 0; i < checkboxRenders.Length; i++)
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

    private void Update()
    {
        //loads the first scene when restart key is pressed
        if (Input.GetKeyDown(Singleton<InputManager>.Instance.restart))
        {
            // Single mode unloads every loaded scene before loading index 0.
            UnityEngine.SceneManagement.SceneManager.LoadScene(0, UnityEngine.SceneManagement.LoadSceneMode.Single);
        }
    }
}
