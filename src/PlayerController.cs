/*
 * Turns keyboard input into game actions each frame. A key press animates its on-screen button,
 * then drives the camera, a body-part controller, the enemy's reactions or a sound. The checks
 * form one else-if chain, so at most one action runs per frame and keys checked earlier take
 * priority. Once Kill sets the dead flag, all input is ignored.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private CameraController cam;

    [SerializeField]
    private EnemyController enemy;

    [SerializeField]
    private HeartController heart;
    [SerializeField]
    private LungsController lungs;
    [SerializeField]
    private StomacController stomac;
    [SerializeField]
    private EyeController eyes;

    /// <summary>
    /// Camera angles passed to LookAt when the danger key is pressed, which turns the view toward
    /// the enemy before it is killed.
    /// </summary>
    public Vector2 lookAtEnemyAngles;

    #region BUTTONS
    [SerializeField]
    private ButtonController arrowUpButton;
    [SerializeField]
    private ButtonController arrowDownButton;
    [SerializeField]
    private ButtonController arrowLeftButton;
    [SerializeField]
    private ButtonController arrowRightButton;

    [SerializeField]
    private ButtonController actionButton;

    [SerializeField]
    private ButtonController footButton;

    [SerializeField]
    private ButtonController doButton;
    [SerializeField]
    private ButtonController reButton;
    [SerializeField]
    private ButtonController miButton;
    [SerializeField]
    private ButtonController faButton;
    [SerializeField]
    private ButtonController solButton;
    [SerializeField]
    private ButtonController laButton;
    [SerializeField]
    private ButtonController siButton;

    [SerializeField]
    private ButtonController eyeButton;
    [SerializeField]
    private ButtonController lungsButton;
    [SerializeField]
    private ButtonController heartButton;
    [SerializeField]
    private ButtonController chewButton;
    [SerializeField]
    private ButtonController spitButton;
    [SerializeField]
    private ButtonController fartButton;

    [SerializeField]
    private ButtonController yesButton;
    [SerializeField]
    private ButtonController noButton;
    [SerializeField]
    private ButtonController smileButton;
    [SerializeField]
    private ButtonController laughButton;
    [SerializeField]
    private ButtonController sadButton;
    [SerializeField]
    private ButtonController cryButton;

    [SerializeField]
    private ButtonController dangerButton;
    #endregion

    /// <summary>
    /// Only Kill sets this, and nothing here clears it, so input stays off from then on.
    /// </summary>
    private bool isDead;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Returning first skips every binding, including camera movement, once Kill has been
        // called.
        if (isDead)
            return;

        #region ANSWERS
        // Each answer key animates its button and reports an ANSWER to the enemy. Only yes and no
        // also play a sound.
        if (Input.GetKeyDown(InputManager.Instance.answerYes))
        {
            yesButton.PushButton();

            enemy.Answer(ANSWER.YES);

            AudioManager.Instance.Play(AudioManager.Instance.yes);
        }
        else if (Input.GetKeyDown(InputManager.Instance.answerNo))
        {
            noButton.PushButton();

            enemy.Answer(ANSWER.NO);

            AudioManager.Instance.Play(AudioManager.Instance.no);
        }
        else if (Input.GetKeyDown(InputManager.Instance.answerSmile))
        {
            smileButton.PushButton();

            enemy.Answer(ANSWER.SMILE);
        }
        else if (Input.GetKeyDown(InputManager.Instance.answerCry))
        {
            cryButton.PushButton();

            enemy.Answer(ANSWER.CRY);
        }
        else if (Input.GetKeyDown(InputManager.Instance.answerLaugh))
        {
            laughButton.PushButton();

            enemy.Answer(ANSWER.LAUGH);
        }
        else if (Input.GetKeyDown(InputManager.Instance.answerSad))
        {
            sadButton.PushButton();

            enemy.Answer(ANSWER.SAD);
        }
        #endregion
        else if (Input.GetKeyDown(InputManager.Instance.vitalHeart))
        {
            // Heart pumps and eye blinks are not reported to the enemy. Lungs, chew, fart and spit
            // each send a matching ANSWER after acting.
            heartButton.PushButton();

            heart.Pump();
        }
        else if (Input.GetKeyDown(InputManager.Instance.vitalLungs))
        {
            lungsButton.PushButton();

            // The enemy receives LUNGS whether or not the lungs acted, for example while they are
            // locked.
            lungs.InspireExhale();
            enemy.Answer(ANSWER.LUNGS);

        }
        else if (Input.GetKeyDown(InputManager.Instance.vitalChew))
        {
            chewButton.PushButton();

            // The stomach acts first and the report follows regardless, so the enemy hears CHEW
            // even when chewing with an empty mouth does nothing.
            stomac.Chew();
            enemy.Answer(ANSWER.CHEW);
        }
        else if (Input.GetKeyDown(InputManager.Instance.vitalFart))
        {
            fartButton.PushButton();

            stomac.Fart();
            enemy.Answer(ANSWER.FART);
        }
        else if (Input.GetKeyDown(InputManager.Instance.vitalSpit))
        {
            spitButton.PushButton();

            stomac.Spit();
            enemy.Answer(ANSWER.SPIT);

        }
        else if (Input.GetKeyDown(InputManager.Instance.vitalEye))
        {
            eyeButton.PushButton();

            eyes.Blink();
        }
        else if (Input.GetKeyDown(InputManager.Instance.action))
        {
            actionButton.PushButton();

            // Only a glass or a plate in sight does anything. With nothing in sight, the press
            // still animates the button.
            INTERRACTIBLE interractible = cam.GetInterractibleObjectInSight();
            if(interractible == INTERRACTIBLE.GLASS)
            {
                stomac.Drink();
            }
            else if (interractible == INTERRACTIBLE.PLATE)
            {
                stomac.Eat();

                // FOOD_IN_MOUTH is sent even when Eat returns early because the mouth is already
                // full.
                enemy.Answer(ANSWER.FOOD_IN_MOUTH);
            }
        }
        else if (Input.GetKeyDown(InputManager.Instance.foot))
        {
            footButton.PushButton();

            enemy.Answer(ANSWER.FOOT);

            enemy.Kick();

            AudioManager.Instance.Play(AudioManager.Instance.kick);
        }
        else if (Input.GetKey(InputManager.Instance.cameraUp))
        {
            // The camera moves and its button is pushed on every frame the key is held. While a
            // camera key is held, the note and danger checks below it are never reached.
            arrowUpButton.PushButton();

            cam.MoveUp();
        }
        else if (Input.GetKey(InputManager.Instance.cameraDown))
        {
            arrowDownButton.PushButton();

            cam.MoveDown();
        }
        else if (Input.GetKey(InputManager.Instance.cameraRight))
        {
            arrowRightButton.PushButton();

            cam.MoveRight();
        }
        else if (Input.GetKey(InputManager.Instance.cameraLeft))
        {
            arrowLeftButton.PushButton();

            cam.MoveLeft();
        }
        #region MUSIQUE
        else if (Input.GetKeyDown(InputManager.Instance.musiqueDO))
        {
            // Note keys only animate their button and play a note; the enemy is not told.
            doButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteDo);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueRE))
        {
            reButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteRe);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueMI))
        {
            miButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteMi);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueFA))
        {
            faButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteFa);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueSOL))
        {
            solButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteSol);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueLA))
        {
            laButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteLa);
        }
        else if (Input.GetKeyDown(InputManager.Instance.musiqueSI))
        {
            siButton.PushButton();

            AudioManager.Instance.Play(AudioManager.Instance.noteSi);
        }
        #endregion
        else if (Input.GetKeyDown(InputManager.Instance.danger))
        {
            dangerButton.PushButton();

            // LookAt only starts the camera coroutine and returns, so enemy.Kill is called in the
            // same frame without waiting for the turn to finish.
            LookAt(lookAtEnemyAngles);
            enemy.Kill();
        }
    }

    public void LookAt(Vector2 target)
    {
        // The coroutine belongs to this component, so Unity stops it if this GameObject is
        // deactivated or destroyed.
        StartCoroutine(cam.LookAt(target));
    }

    public void Kill()
    {
        // Only freezes this component's input; the other controllers are not touched here.
        isDead = true;
    }
}
