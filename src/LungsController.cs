/*
 * Models breathing as a sprite index that moves one step every oxygenDuration seconds in the
 * current direction: inhaling moves it up and exhaling moves it down. Player input flips or sets
 * the direction, restarts the timer and steps at once. Reaching either end of the sprite range
 * raises a shared warning through LightManager, and the warning is withdrawn once the index is
 * back inside the range.
 */
using UnityEngine;

public class LungsController : MonoBehaviour
{

    [SerializeField]
    private SpriteRenderer sRenderer;

    [SerializeField]
    private Sprite[] lungs;

    [SerializeField]
    private float oxygenDuration = 2.0f;
    private float curOxygenTime;

    private bool inspire = true;

    private int curBreathLevel;

    private bool alert;

    private bool locked;

    // Use this for initialization
    void Start()
    {
        // recovering mediums lungs sprite
        curBreathLevel = (lungs.Length - 1) / 2;
        sRenderer.sprite = lungs[curBreathLevel];
    }

    // Update is called once per frame
    void Update()
    {
        if (locked)
            return;

        curOxygenTime += Time.deltaTime;

        if (curOxygenTime >= oxygenDuration)
        {
            curOxygenTime = 0f;

            Breathe();
        }

        // The alert flag keeps On and Off calls paired, because LightManager counts them. Starting
        // at index 2 of 5 while inhaling, the index reaches 4 after two periods and raises the
        // alert.
        if(!alert)
        {
            if (curBreathLevel == 0 || curBreathLevel == lungs.Length - 1)
            {
                LightManager.Instance.TurnAllWarningLightsOn();
                alert = true;
            }
        }
        else
        {
            if (alert)
            {
                if (curBreathLevel > 0 && curBreathLevel < lungs.Length - 1)
                {
                    LightManager.Instance.TurnAllWarningLightsOff();
                    alert = false;
                }
            }
        }
    }

    private void Breathe()
    {
        if (locked)
            return;

        if (inspire)
        {
            curBreathLevel += 1;

            if (curBreathLevel >= lungs.Length)
                curBreathLevel = lungs.Length - 1;
        }
        else
        {
            curBreathLevel -= 1;

            if (curBreathLevel < 0)
                curBreathLevel = 0;
        }

        sRenderer.sprite = lungs[curBreathLevel];
    }

    public void InspireExhale()
    {
        if (locked)
            return;

        curOxygenTime = 0f;

        // Toggling flips the direction, so repeated presses alternate breaths. The immediate
        // Breathe call moves one step without waiting for the timer.
        inspire = !inspire;
        if (inspire)
            AudioManager.Instance.Play(AudioManager.Instance.inspire);
        else
            AudioManager.Instance.Play(AudioManager.Instance.exhale);
        Breathe();
    }

    public void Inspire()
    {
        if (locked)
            return;

        if (inspire)
            return;
        curOxygenTime = 0f;

        inspire = true;
        Breathe();
    }

    public void Exhale()
    {
        if (locked)
            return;

        if (!inspire)
            return;
        curOxygenTime = 0f;

        inspire = false;
        Breathe();
    }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }
}
