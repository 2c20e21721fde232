/*
 * Tracks what is in the mouth and a gas level that indexes three parallel sprite arrays, one per
 * mouth state. Eating or drinking fills an empty mouth, and chewing empties it and raises gas by
 * one. Farting, including the forced fart at the top level, resets gas to zero. Update holds a
 * shared LightManager warning while gas sits at the top index.
 */
using UnityEngine;

public class StomacController : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer sRenderer;

    [SerializeField]
    private Sprite[] stomacsAndEmptyMouth;

    [SerializeField]
    private Sprite[] stomacsAndDrink;

    [SerializeField]
    private Sprite[] stomacsAndFood;

    /// <summary>
    /// Index into the sprite arrays, kept between 0 and the last index of the empty-mouth array.
    /// The other two arrays must be at least that long.
    /// </summary>
    private int curGazLevel;

    private bool drinkInMouth;
    private bool foodInMouth;

    [SerializeField]
    private EnemyController enemy;

    private bool alert;

    // Use this for initialization
    void Start()
    {
        curGazLevel = 0;
        sRenderer.sprite = stomacsAndEmptyMouth[curGazLevel];
    }

    // Update is called once per frame
    void Update()
    {
        if (curGazLevel == stomacsAndEmptyMouth.Length - 1 && !alert)
        {
            LightManager.Instance.TurnAllWarningLightsOn();
            alert = true;
        }
        else if (curGazLevel != stomacsAndEmptyMouth.Length - 1 && alert)
        {
            LightManager.Instance.TurnAllWarningLightsOff();
            alert = false;
        }
    }

    public void Fart()
    {
        // Loudness follows the gas level: 1 is small, 2 or 3 is medium, 4 or 5 is loud. At level 0
        // nothing is heard or sent to the enemy, yet the level and sprite are still reset.
        if(curGazLevel == 1)
        {
            enemy.FartInTheAir(FART_SOUND_LEVEL.SMALL);
            AudioManager.Instance.Play(AudioManager.Instance.littleFart);
        }

        if(curGazLevel == 2 || curGazLevel == 3)
        {
            enemy.FartInTheAir(FART_SOUND_LEVEL.MEDIUM);
            AudioManager.Instance.Play(AudioManager.Instance.mediumFart);
        }

        if (curGazLevel == 4 || curGazLevel == 5)
        {
            enemy.FartInTheAir(FART_SOUND_LEVEL.LOUD);
            AudioManager.Instance.Play(AudioManager.Instance.bigFart);
        }

        curGazLevel = 0;
        UpdateSprite();
    }

    public void Spit()
    {
        // Drink takes priority over food. With an empty mouth the spit still reaches the enemy,
        // and the sprite does not change.
        if (drinkInMouth)
        {
            drinkInMouth = false;
            enemy.SpitOnFace();
            UpdateSprite();
            AudioManager.Instance.Play(AudioManager.Instance.spitDrink);
        }
        else if (foodInMouth)
        {
            foodInMouth = false;
            enemy.SpitOnTable();
            UpdateSprite();
            AudioManager.Instance.Play(AudioManager.Instance.spitFood);
        }
        else
        {
            enemy.Spit();
            AudioManager.Instance.Play(AudioManager.Instance.spit);
        }
    }

    private void UpdateSprite()
    {
        if(drinkInMouth)
        {
            sRenderer.sprite = stomacsAndDrink[curGazLevel];
            return;
        }

        if(foodInMouth)
        {
            sRenderer.sprite = stomacsAndFood[curGazLevel];
            return;
        }

        sRenderer.sprite = stomacsAndEmptyMouth[curGazLevel];
    }

    public void Eat()
    {
        if (drinkInMouth || foodInMouth)
            return;

        foodInMouth = true;
        UpdateSprite();
        AudioManager.Instance.Play(AudioManager.Instance.eat);
    }

    public void Drink()
    {
        if (drinkInMouth || foodInMouth)
            return;

        drinkInMouth = true;
        enemy.DrinkWith();
        UpdateSprite();
    }

    public void Chew()
    {
        if (!drinkInMouth && !foodInMouth)
            return;

        // Both flags are cleared before the sprite update or the forced fart, so the stomach is
        // drawn with an empty mouth.
        drinkInMouth = false;
        foodInMouth = false;
        curGazLevel += 1;
        // With six sprites, chewing at level 5 gives 6. That is clamped to 5 and triggers a loud
        // fart, which drops gas to 0, in place of the chew sound.
        if (curGazLevel >= stomacsAndEmptyMouth.Length)
        {
            curGazLevel = stomacsAndEmptyMouth.Length - 1;
            Fart();
        }
        else
        {
            AudioManager.Instance.Play(AudioManager.Instance.chew);
            UpdateSprite();
        }
    }
}
