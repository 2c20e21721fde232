/*
 * Tracks a heart level that the player raises with Pump and that drops by one every bloodDuration
 * seconds since the last pump or drop, and shows the matching sprite. The level stays between 0
 * and the last sprite index, and IsFull is true only at that last index. At level 1 or lower all
 * warning lights turn on, and above it they turn off, each switch happening once per crossing
 * thanks to the alert flag. Pump resets the drop timer, so with the default 3 seconds, steady
 * pumps keep the level from falling.
 */
using UnityEngine;

public class HeartController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer sRenderer;

    [SerializeField]
    private Sprite[] hearts;

    [SerializeField]
    private float bloodDuration = 3;

    private float curBloodTime;
    private int curPumpLevel;

    private bool alert;

    private bool locked = false;

    void Start()
    {
        curPumpLevel = 0;
        sRenderer.sprite = hearts[curPumpLevel];
    }

    void Update()
    {
        if (locked)
            return;

        curBloodTime += Time.deltaTime;

        if (curBloodTime >= bloodDuration)
        {
            curBloodTime = 0;
            LoseBlood();
        }

        if (curPumpLevel <= 1 && !alert)
        {
            LightManager.Instance.TurnAllWarningLightsOn();
            alert = true;
        }
        else if (curPumpLevel > 1 && alert)
        {
            LightManager.Instance.TurnAllWarningLightsOff();
            alert = false;
        }
    }

    public void Pump()
    {
        if (locked)
            return;

        curPumpLevel++;

        if (curPumpLevel >= hearts.Length)
        {
            curPumpLevel = hearts.Length - 1;
        }

        sRenderer.sprite = hearts[curPumpLevel];
        curBloodTime = 0;
        AudioManager.Instance.Play(AudioManager.Instance.heart);
    }

    public void LoseBlood()
    {
        if (locked)
            return;

        curPumpLevel--;

        if (curPumpLevel < 0)
        {
            curPumpLevel = 0;
        }

        sRenderer.sprite = hearts[curPumpLevel];
    }

    public bool IsFull { get { return curPumpLevel == hearts.Length - 1; } }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }
}
