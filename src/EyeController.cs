/*
 * Blurs the camera more the longer the player goes without blinking: every timeToBlur seconds the
 * level rises by one up to 3, and Blink resets it to none. With timeToBlur at 10, level 3 (blur
 * size 2) is reached after 30 seconds and stays. Lock clears the blur and freezes the timer until
 * Unlock.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class EyeController : MonoBehaviour
{
    [SerializeField]
    private BlurOptimized blur;

    [SerializeField]
    private float timeToBlur = 10;

    private int curBlurLevel;
    private float curBlurTime;

    private bool max = false;

    private bool locked = false;

    void Start()
    {
        curBlurLevel = 0;
        UpdateBlur();
    }

    void Update()
    {
        if (locked || max)
            return;

        curBlurTime += Time.deltaTime;

        if (curBlurTime >= timeToBlur)
        {
            curBlurTime = 0;
            curBlurLevel++;
            if (curBlurLevel == 3)
                max = true;
            UpdateBlur();
        }
    }

    public void Blink()
    {
        if (locked)
            return;
        curBlurLevel = 0;
        curBlurTime = 0;
        max = false;
        AudioManager.Instance.Play(AudioManager.Instance.blink);
        UpdateBlur();
    }

    private void UpdateBlur()
    {
        if (curBlurLevel == 0)
        {
            blur.enabled = false;
            return;
        }

        blur.enabled = true;
        // Levels 1, 2 and 3 map to blur sizes 0, 1 and 2, so level 1 already enables a light blur.
        blur.blurSize = curBlurLevel - 1;
    }
    
    public void Lock()
    {
        curBlurLevel = 0;
        curBlurTime = 0;
        max = false;
        UpdateBlur();

        // Unlock only clears this flag; the timer restarts from zero because Lock reset it.
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }
}
