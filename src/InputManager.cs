/*
 * Holds the keyboard bindings as public fields, so each can be set per scene on the singleton
 * instance. PlayerController reads them every frame through InputManager.Instance.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// PlayerController polls the camera keys with GetKey, so they act on every frame the key is
    /// held. The answer, vital, action, foot, note and danger keys are read with GetKeyDown and act
    /// once per press.
    /// </summary>
    public KeyCode cameraUp = KeyCode.Z;
    public KeyCode cameraDown = KeyCode.S;
    public KeyCode cameraRight = KeyCode.D;
    public KeyCode cameraLeft = KeyCode.Q;

    public KeyCode answerYes = KeyCode.W;
    public KeyCode answerNo = KeyCode.X;
    public KeyCode answerSmile = KeyCode.C;
    public KeyCode answerCry = KeyCode.N;
    public KeyCode answerLaugh = KeyCode.V;
    public KeyCode answerSad = KeyCode.B;

    public KeyCode vitalHeart = KeyCode.P;
    public KeyCode vitalLungs = KeyCode.O;
    public KeyCode vitalEye = KeyCode.I;
    public KeyCode vitalChew = KeyCode.J;
    public KeyCode vitalFart = KeyCode.K;
    public KeyCode vitalSpit = KeyCode.L;

    public KeyCode action = KeyCode.A;

    public KeyCode foot = KeyCode.E;

    public KeyCode musiqueDO = KeyCode.R;
    public KeyCode musiqueRE = KeyCode.T;
    public KeyCode musiqueMI = KeyCode.Y;
    public KeyCode musiqueFA = KeyCode.U;
    public KeyCode musiqueSOL = KeyCode.F;
    public KeyCode musiqueLA = KeyCode.G;
    public KeyCode musiqueSI = KeyCode.H;

    public KeyCode danger = KeyCode.M;

    public KeyCode restart = KeyCode.R;
}
