/*
 * Drives one warning lamp by swapping its sprite and a Light. TurnOn starts alternating between
 * two blink states every blinkDuration seconds, and TurnOff returns to the idle sprite and colour.
 */
using UnityEngine;

public class WarningLightController : MonoBehaviour
{
    [SerializeField]
    private Light sLight;
    [SerializeField]
    private Color state00LightColor;
    [SerializeField]
    private Color state01LightColor;
    [SerializeField]
    private Color state02LightColor;

    [SerializeField]
    private SpriteRenderer sRenderer;

    [SerializeField]
    private Sprite[] lights;
    private bool isBlinking;
    private float curBlinkTime;
    private bool isFirstState = true;
    [SerializeField]
    private float blinkDuration = 1.0f;


    // Use this for initialization
    void Start()
    {
        // Until TurnOn or TurnOff is first called, the lamp shows the idle sprite with its light
        // disabled. After TurnOff, the light stays enabled in the idle colour.
        sRenderer.sprite = lights[0]; // etat 0 par defaut
        sLight.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (isBlinking)
        {
            curBlinkTime += Time.deltaTime;

            // The strict comparison means each state lasts just over blinkDuration, and resetting
            // to zero drops the overshoot. With blinkDuration 1 and frames of 0.3 s, the state
            // flips at 1.2 s.
            if (curBlinkTime > blinkDuration)
            {
                curBlinkTime = 0f;
                isFirstState = !isFirstState;
                UpdateLight();
            }
        }
    }

    private void UpdateLight()
    {
        if(isBlinking)
        {
            if (isFirstState)
            {
                sRenderer.sprite = lights[1];
                sLight.enabled = true;
                sLight.color = state01LightColor;
            }
            else
            {
                sRenderer.sprite = lights[2];
                sLight.enabled = true;
                sLight.color = state02LightColor;
            }
        }
        else
        {
            sRenderer.sprite = lights[0];
            sLight.enabled = true;
            sLight.color = state00LightColor;
        }

    }

    public void TurnOn ()
    {
        isBlinking = true;
        // Resetting to the first state makes every TurnOn start on sprite 1 with the first colour,
        // even if blinking was already running.
        isFirstState = true;
        UpdateLight();
    }

    public void TurnOff()
    {
        isBlinking = false;
        UpdateLight();    
    }
}
