/*
 * Runs the opening and closing of the game. At start it locks the lights, lungs, eyes and camera
 * and turns the heart button into a tutorial, then waits until the heart is fully pumped before
 * unlocking them in turn and starting the boss dialogue. The lungs stay locked here; the
 * dialogue's TUTO_LUNGS command unlocks them. EndScreen kills the player, waits three seconds and
 * switches from the restaurant cameras to the end camera and screen.
 */
using System.Collections;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    [SerializeField]
    private EnemyController enemy;

    [SerializeField]
    private PlayerController player;

    [SerializeField]
    private CameraController restaurantCamera;

    [SerializeField]
    private Camera crCamera;

    [SerializeField]
    private Camera endCamera;

    [Header("Buttons")]

    [SerializeField]
    private HeartController heart;

    [SerializeField]
    private ButtonController heartButton;

    [SerializeField]
    private LungsController lungs;

    [SerializeField]
    private EyeController eyes;

    [SerializeField]
    private EndScreenController endScreen;

    void Start()
    {
        endCamera.enabled = false;
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        LightManager.Instance.Lock();
        heartButton.ToTutoButton();
        lungs.Lock();
        eyes.Lock();
        restaurantCamera.Lock();

        // The game does not start until the player pumps the heart to its last level, which must
        // be done faster than it loses blood.
        yield return new WaitUntil(() => heart.IsFull);
        heartButton.ToNormalButton();
        LightManager.Instance.Unlock();
        restaurantCamera.StartCamera();
        // The camera starts one second before it is unlocked and the eyes begin to blur.
        yield return new WaitForSeconds(1);
        restaurantCamera.Unlock();
        eyes.Unlock();
        LightManager.Instance.TurnNormalLightsOn();
        enemy.StartDialogue();
    }

    public void EndScreen()
    {
        StartCoroutine(CoEndScreen());
    }

    private IEnumerator CoEndScreen()
    {
        player.Kill();
        yield return new WaitForSeconds(3);
        LightManager.Instance.Lock();
        crCamera.enabled = false;
        restaurantCamera.Draw(false);
        endCamera.enabled = true;
        endScreen.Draw();
    }
}
