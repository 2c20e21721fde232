/*
 * Shows a button sprite that switches to a pushed frame on PushButton and back to idle once
 * pushDuration has passed. ToTutoButton and ToNormalButton swap to an alternate sprite set and
 * turn its light on or off. curState indexes both sprite arrays, so each array needs at least two
 * entries.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    [SerializeField]
    private float pushDuration = 0.1f;
    [SerializeField]
    private SpriteRenderer sRenderer;
    [SerializeField]
    private Sprite[] buttons;
    [SerializeField]
    private Sprite[] tutoButtons;
    [SerializeField]
    private Light tutoLight;
    private bool isPushed;
    private float curPushedTime;
    private int curState;
    private bool tuto;
    // Use this for initialization
    void Start ()
    {
        curState = 0;
        sRenderer.sprite = buttons[curState];
        // The light is optional here, but ToTutoButton and ToNormalButton require tutoLight to be
        // assigned.
        if (tutoLight != null)
        {
            tutoLight.enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (isPushed)
        {
            curPushedTime += Time.deltaTime;
            // A new PushButton call resets curPushedTime, so repeated pushes keep the button down
            // until pushDuration passes after the last one.
            if (curPushedTime > pushDuration)
            {
                curPushedTime = 0;
                curState = 0;
                UpdateSprite();
                isPushed = false;
            }
        }
	}

    public void PushButton()
    {
        isPushed = true;
        curPushedTime = 0;
        curState = 1;
        UpdateSprite();
    }

    public void ToTutoButton()
    {
        tutoLight.enabled = true;
        tuto = true;
        UpdateSprite();
    }

    public void ToNormalButton()
    {
        tutoLight.enabled = false;
        tuto = false;
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        if (tuto)
        {
            sRenderer.sprite = tutoButtons[curState];
        }
        else
        {
            sRenderer.sprite = buttons[curState];
        }
    }
}
