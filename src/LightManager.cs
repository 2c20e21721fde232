/*
 * Shares one alarm state among all warning lights. Controllers call TurnAllWarningLightsOn and
 * TurnAllWarningLightsOff in pairs, and a counter keeps the alarm up until every request has been
 * withdrawn. While the alarm is up, Update plays the alarm sound on a fixed period and tells the
 * enemy Weird(false) every loseMoodEvery seconds. Lock freezes all of it, including the counter.
 */
using UnityEngine;

public class LightManager : Singleton<LightManager>
{
    [SerializeField]
    private WarningLightController[] lights;

    [SerializeField]
    private EnemyController enemy;

    private bool alert;
    /// <summary>
    /// Number of open alert requests. If two controllers have raised an alert, one
    /// TurnAllWarningLightsOff call leaves this at 1 and the lights stay on.
    /// </summary>
    private int alertCpt;

    #region SOUND MANAGEMENT
    [SerializeField]
    private float timeBetweenTwoAlertSound = 0.5f;
    #endregion

    private bool locked;

    private float curAlertTime;

    #region MOOD MANAGEMENT
    [SerializeField]
    private float loseMoodEvery = 5.0f; // lose attentiveness every
    private float curMoodTime;
    #endregion

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (locked)
            return;

        if(alert)
        {
            curMoodTime += Time.deltaTime;
            if(curMoodTime >= loseMoodEvery)
            {
                curMoodTime = 0f;
                enemy.Weird(false);
            }
            
            curAlertTime += Time.deltaTime;
            if(curAlertTime >= timeBetweenTwoAlertSound)
            {
                curAlertTime = 0f;
                AudioManager.Instance.Play(AudioManager.Instance.alarm);
            }
        }
    }

    public void TurnNormalLightsOn()
    {
        if (locked)
            return;

        foreach (WarningLightController wlc in lights)
            wlc.TurnOff();
    }

    public void TurnAllWarningLightsOn()
    {
        if (locked)
            return;

        alertCpt++;
        if (alert)
            return;

        alert = true;

        // Starting the timer at the threshold makes the first alarm sound play on the next Update
        // instead of after a full period.
        curAlertTime = timeBetweenTwoAlertSound;

        enemy.Weird(true);

        foreach (WarningLightController wlc in lights)
            wlc.TurnOn();
    }

    public void TurnAllWarningLightsOff()
    {
        if (locked)
            return;

        alertCpt--;
        if (!alert || alertCpt != 0)
            return;

        alert = false;

        curMoodTime = 0f;

        foreach (WarningLightController wlc in lights)
            wlc.TurnOff();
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
