/*
 * Drives the boss character: it runs a VIDE dialogue tree frame by frame, tracks a mood score that
 * the player's actions lower, and plays scripted interruption scenes as coroutines. Update reads
 * the current node each frame. NPC nodes apply the dash-separated commands in their extra data,
 * show the line and advance. Player nodes are either picked from the mood or held until Answer is
 * called. The public action methods (farting, spitting, drinking, stealing) lower the mood and
 * start coroutines that share the isWaitingForInterruption and isHere flags, and the flags pause
 * the dialogue while a scene plays. A mood at or below zero starts the kill sequence, which never
 * releases the dialogue.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    [SerializeField]
    private Text text;

    [SerializeField]
    private Text textInterruption;

    [NonSerialized]
    public VIDE_Data dialogue;

    /// <summary>
    /// Starting value of mood; the dialogue compares mood against 50 to choose between GOOD_MOOD
    /// and BAD_MOOD branches, and zero or less starts the kill sequence.
    /// </summary>
    [SerializeField]
    private int startMood = 100;

    /// <summary>
    /// Seconds a line stays on screen per character, used by every timed text: a 40-character line
    /// at 0.1 shows for 4 seconds.
    /// </summary>
    [SerializeField]
    private float dialogueDurationFactor = 0.1f;

    /// <summary>
    /// Last boss line taken from the dialogue; scenes that overwrite the text put this back when
    /// they finish, so the current line reappears.
    /// </summary>
    private string curText;

    /// <summary>
    /// Set when a player node has no mood-driven option, and cleared only by an Answer whose name
    /// matches one of that node's options; while set, Update does nothing for the boss.
    /// </summary>
    private bool isWaitingForAnswer = false;

    private int mood;
    /// <summary>
    /// True while the line just shown is being given its reading time; the end-of-dialogue check
    /// runs only when this timer expires.
    /// </summary>
    private bool isWaitingForDialogue = false;
    private float curDialogueTime;
    /// <summary>
    /// False while the boss is away or busy in a scene; DrinkWith, SpitOnFace and the window scene
    /// check it, and StealDiamond only succeeds while it is false.
    /// </summary>
    private bool isHere = true;

    /// <summary>
    /// Marks that the NPC line for the node just left has been shown, so the next NPC node first
    /// waits for the reading time instead of being processed at once.
    /// </summary>
    private bool prevWasDialogue = false;

    /// <summary>
    /// Handle of the latest short interruption, kept so ChangeMood can stop it before the kill
    /// sequence and its later reset of isWaitingForInterruption cannot resume the dialogue.
    /// </summary>
    private Coroutine curInterruptionCoroutine;

    [Header("Interruptions")]

    [SerializeField]
    private string[] weirdInterruptions;

    [SerializeField]
    private string[] grossInterruptions;

    [SerializeField]
    private string[] kickInterruptions;

    /// <summary>
    /// Shared pause flag: while true the boss branch of Update returns early, DialogueInterruption
    /// ignores new requests, and queued scenes wait in WaitWhile until it clears.
    /// </summary>
    private bool isWaitingForInterruption = false;

    [Header("Buttons")]

    [SerializeField]
    private ButtonController actionButton;

    [SerializeField]
    private ButtonController chewButton;

    [SerializeField]
    private ButtonController lungsButton;

    [SerializeField]
    private ButtonController spitButton;

    [SerializeField]
    private ButtonController upButton;

    [SerializeField]
    private ButtonController downButton;

    [SerializeField]
    private ButtonController leftButton;

    [SerializeField]
    private ButtonController rightButton;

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
    private SpriteRenderer sRenderer;

    [SerializeField]
    private Sprite[] faces;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private LungsController lungs;

    [SerializeField]
    private EyeController eyes;

    [SerializeField]
    private PlayerController player;

    /// <summary>
    /// Stays false until StartDialogue, so Update does nothing during the opening sequence.
    /// </summary>
    private bool dialogueStarted = false;

    /// <summary>
    /// Counts every FartInTheAir call whatever the level; at three or more the window scene starts.
    /// </summary>
    private int fartCpt = 0;

    [Header("Dialogue")]

    private bool windowOpened = false;

    [SerializeField]
    private string[] windowOpeningInterruptions;

    [SerializeField]
    private Collider windowCollider;

    [SerializeField]
    private SpriteRenderer windowRenderer;

    [SerializeField]
    private Sprite windowOpenedSprite;

    /// <summary>
    /// Set at the end of the fourth drink scene; after that DrinkWith ignores further calls.
    /// </summary>
    private bool drunk = false;

    /// <summary>
    /// Set by KillPlayer so that reaching the end node does not award the GET_OUT_ALIVE objective.
    /// </summary>
    private bool playerDead;

    [SerializeField]
    private string[] killInterruption;

    /// <summary>
    /// Number of accepted DrinkWith calls; values 1 to 4 choose which drink scene plays, and higher
    /// values play nothing.
    /// </summary>
    private int drinksCpt = 0;

    [SerializeField]
    private string[] drinksInterruptions;

    [SerializeField]
    private string[] spitInterruptions;

    /// <summary>
    /// After the first spit in the face, later ones show a random gross line instead of
    /// spitInterruptions[0].
    /// </summary>
    private bool alreadySpit = false;

    /// <summary>
    /// True while the safe animation plays; the spit-in-the-face scene holds the boss away until it
    /// ends.
    /// </summary>
    private bool isStealing;

    /// <summary>
    /// Once set, StealDiamond ignores all further calls.
    /// </summary>
    private bool haveStolen;

    [SerializeField]
    private SpriteRenderer paintingRender;

    [SerializeField]
    private Sprite painting;

    [SerializeField]
    private Sprite paintingOpen;

    [SerializeField]
    private Sprite safeOpen;

    [SerializeField]
    private Sprite safeEmpty;

    void Start()
    {
        // The VIDE_Data component is added at runtime and bound to the VIDE_Assign on the same
        // object, so that component must exist when Start runs.
        dialogue = gameObject.AddComponent<VIDE_Data>();
        dialogue.BeginDialogue(GetComponent<VIDE_Assign>());

        mood = startMood;
        text.text = string.Empty;
        textInterruption.text = string.Empty;
        // The animator stays off until KillPlayer turns it on to play the attack.
        animator.enabled = false;
    }

    void Update()
    {
        if (!dialogueStarted)
            return;


        // Starting the scene sets isHere false and the pause flag at once, so this test fails on
        // later frames and the window scene starts only once; windowOpened keeps it from repeating
        // after the boss returns.
        if (isHere && !isWaitingForInterruption && !windowOpened && fartCpt >= 3)
            StartCoroutine(OpenWindow());
        
        
        // Read before either branch; after the previous frame's Next this is the node that follows
        // the line on screen.
        VIDE_Data.NodeData data = dialogue.nodeData;

        //-- Player --
        if (isWaitingForDialogue)
        {
            curDialogueTime += Time.deltaTime;

            // Reading time comes from the length of the text currently displayed, so a scene that
            // changes the text also changes how long this wait lasts.
            if (curDialogueTime >= text.text.Length * dialogueDurationFactor)
            {
                isWaitingForDialogue = false;
                prevWasDialogue = false;
                curDialogueTime = 0;

                // The end check happens only once the last line has had its reading time, so the
                // final boss line is readable before the end screen.
                if (data.isEnd)
                {
                    if (!playerDead)
                        ObjectiveManager.Instance.SetObjectiveDone(OBJECTIVE.GET_OUT_ALIVE);

                    text.text = string.Empty;
                    textInterruption.text = string.Empty;
                    dialogue.EndDialogue();
                    GameManager.Instance.EndScreen();
                    Debug.Log("FIN");
                }
            }
        }
        //-- Boss --
        else
        {
            // --Question--
            if (isWaitingForAnswer || isWaitingForInterruption)
                return;

            // For a player node, options tagged GOOD_MOOD or BAD_MOOD are chosen automatically
            // from the mood (50 or more is good), taking the first matching tag in order; if none
            // applies, the node waits for Answer.
            if (dialogue.isLoaded)
            {
                if (data.currentIsPlayer)
                {
                    for (int i = 0; i < data.playerComments.Length; i++)
                    {
                        if (data.playerComments[i] == "GOOD_MOOD")
                        {
                            if (mood >= 50)
                            {
                                data.selectedOption = i;
                                dialogue.Next();
                                return;
                            }
                        }
                        else if (data.playerComments[i] == "BAD_MOOD")
                        {
                            if (mood < 50)
                            {
                                data.selectedOption = i;
                                dialogue.Next();
                                return;
                            }
                        }
                    }
                    isWaitingForAnswer = true;
                    prevWasDialogue = false;
                }
                else
                {
                    // Each NPC node takes two passes: one applies its commands, shows its line and
                    // advances, and the next NPC node first waits out that line's reading time.
                    if (prevWasDialogue)
                    {
                        isWaitingForDialogue = true;
                    }
                    else
                    {
                        // Commands are separated by dashes, with at most 10 pieces; any text past
                        // the ninth dash stays in the tenth piece and will match no command.
                        string[] options = data.extraData.Split(new char[] { '-' }, 10);

                        foreach (string option in options)
                        {
                            if (option == DIALOGUE_OPTION.KILL_PLAYER.ToString())
                                KillPlayer();
                            else if (option == DIALOGUE_OPTION.TUTO_ACTION.ToString())
                                actionButton.ToTutoButton();
                            else if (option == DIALOGUE_OPTION.END_TUTO_ACTION.ToString())
                                actionButton.ToNormalButton();
                            else if (option == DIALOGUE_OPTION.TUTO_CHEW.ToString())
                                chewButton.ToTutoButton();
                            else if (option == DIALOGUE_OPTION.END_TUTO_CHEW.ToString()) {
                                chewButton.ToNormalButton();
                                player.LookAt(player.lookAtEnemyAngles);
                            }
                            else if (option == DIALOGUE_OPTION.TUTO_LUNGS.ToString())
                            {
                                lungsButton.ToTutoButton();
                                lungs.Unlock();
                            }
                            else if (option == DIALOGUE_OPTION.END_TUTO_LUNGS.ToString())
                            {
                                lungsButton.ToNormalButton();
                            }
                            else if (option == DIALOGUE_OPTION.TUTO_SPIT.ToString())
                                spitButton.ToTutoButton();
                            else if (option == DIALOGUE_OPTION.END_TUTO_SPIT.ToString())
                                spitButton.ToNormalButton();
                            else if (option == DIALOGUE_OPTION.TUTO_LOOK.ToString())
                            {
                                upButton.ToTutoButton();
                                downButton.ToTutoButton();
                                leftButton.ToTutoButton();
                                rightButton.ToTutoButton();
                            }
                            else if (option == DIALOGUE_OPTION.END_TUTO_LOOK.ToString())
                            {
                                upButton.ToNormalButton();
                                downButton.ToNormalButton();
                                leftButton.ToNormalButton();
                                rightButton.ToNormalButton();
                                player.LookAt(player.lookAtEnemyAngles);
                            }
                            else if (option == DIALOGUE_OPTION.TUTO_DOWN.ToString())
                                downButton.ToTutoButton();
                            else if (option == DIALOGUE_OPTION.END_TUTO_DOWN.ToString())
                                downButton.ToNormalButton();
                            else if (option == DIALOGUE_OPTION.TUTO_YES_NO.ToString())
                            {
                                yesButton.ToTutoButton();
                                noButton.ToTutoButton();
                            }
                            else if (option == DIALOGUE_OPTION.END_TUTO_YES_NO.ToString())
                            {
                                yesButton.ToNormalButton();
                                noButton.ToNormalButton();
                            }
                            else if (option == DIALOGUE_OPTION.TUTO_FACES.ToString())
                            {
                                smileButton.ToTutoButton();
                                laughButton.ToTutoButton();
                                sadButton.ToTutoButton();
                                cryButton.ToTutoButton();
                            }
                            else if (option == DIALOGUE_OPTION.END_TUTO_FACES.ToString())
                            {
                                smileButton.ToNormalButton();
                                laughButton.ToNormalButton();
                                sadButton.ToNormalButton();
                                cryButton.ToNormalButton();
                            }
                            else if (option.StartsWith(DIALOGUE_OPTION.FACE_.ToString()))
                                ChangeFace(option);
                            else if (option.StartsWith(DIALOGUE_OPTION.MOOD_.ToString()))
                                ChangeMood((MOOD_CHANGE)Enum.Parse(typeof(MOOD_CHANGE), option.Split(new string[] { DIALOGUE_OPTION.MOOD_.ToString() }, StringSplitOptions.RemoveEmptyEntries)[0]));
                            else if (option == DIALOGUE_OPTION.IDENTITY.ToString())
                                ObjectiveManager.Instance.SetObjectiveDone(OBJECTIVE.BOSS_IDENTITY);
                            else if (option == DIALOGUE_OPTION.CENTER.ToString())
                                player.LookAt(player.lookAtEnemyAngles);
                        }

                        // A mood option that started the kill sequence leaves the text and the
                        // dialogue to it.
                        if (mood <= 0)
                            return;

                        // Set before Next so that the next NPC node waits for this line's reading
                        // time.
                        prevWasDialogue = true;

                        // The line is taken before Next moves the dialogue on, and kept in curText
                        // for scenes that must restore it.
                        curText = data.npcComment[data.npcCommentIndex];
                        text.text = curText;
                        dialogue.Next();
                    }
                }
            }
        }
    }

    public void StartDialogue()
    {
        dialogueStarted = true;
    }

    /// <summary>
    /// Adds the enum's integer value to mood. Once mood is at or below zero every further change is
    /// ignored, so the kill sequence can start only once.
    /// </summary>
    private void ChangeMood(MOOD_CHANGE change)
    {
        if (mood <= 0)
            return;

        mood += (int)change;

        if (mood <= 0)
        {
            // The running short interruption is stopped first; otherwise its end would clear the
            // pause flag and let the dialogue run again during the kill sequence.
            if (curInterruptionCoroutine != null)
                StopCoroutine(curInterruptionCoroutine);
            StartCoroutine(CoKillInterruption());
        }
    }


    //-- INTERRUPTIONS --

    //Boss kills the Player if he's in a bad mood
    #region Kill Interruptions
    private IEnumerator CoKillInterruption()
    {
        // Locking the eyes and lights freezes their effects during the scene, and the pause flag
        // set below is never cleared, so the dialogue stays stopped for good.
        player.LookAt(player.lookAtEnemyAngles);
        player.Kill();
        eyes.Lock();
        LightManager.Instance.Lock();

        ChangeFace("FACE_3");
        textInterruption.text = string.Empty;
        isWaitingForInterruption = true;
        // killInterruption needs at least nine entries: eight are shown in turn, each for its
        // reading time, and index 8 is shown after the attack.
        text.text = killInterruption[0];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[1];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[2];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[3];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[4];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[5];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[6];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = killInterruption[7];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        ObjectiveManager.Instance.SetObjectiveDone(OBJECTIVE.BOSS_IDENTITY);
        // The attack plays, then a fixed three-second pause before the closing line and the end
        // screen.
        KillPlayer();

        yield return new WaitForSeconds(3);

        text.text = killInterruption[8];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        GameManager.Instance.EndScreen();
    }

    /// <summary>
    /// Besides the sound and the animator, marks the player dead so the normal ending no longer
    /// grants GET_OUT_ALIVE.
    /// </summary>
    private void KillPlayer()
    {
        AudioManager.Instance.Play(AudioManager.Instance.slash);
        playerDead = true;
        player.LookAt(player.lookAtEnemyAngles);
        animator.enabled = true;
    }

    public void Kill()
    {
        StartCoroutine(CoKill());
    }

    /// <summary>
    /// Clears both texts after half a second, plays the sound, then half a second later shows face
    /// 25 and hands over to the end screen.
    /// </summary>
    private IEnumerator CoKill()
    {
        yield return new WaitForSeconds(0.5f);
        text.text = string.Empty;
        textInterruption.text = string.Empty;
        AudioManager.Instance.Play(AudioManager.Instance.laser);
        yield return new WaitForSeconds(0.5f);
        ChangeFace("FACE_25");
        GameManager.Instance.EndScreen();
    }
	#endregion

    // All others Interruptions
    #region Interruptions
    private void DialogueInterruption(string[] interruptionTexts)
    {
        // While any scene holds the pause flag, new short interruptions are dropped, not queued.
        if (isWaitingForInterruption)
            return;
        // Random.Range with integers excludes the upper bound, so any index of the array can be
        // chosen; the array needs at least one entry.
        textInterruption.text = interruptionTexts[UnityEngine.Random.Range(0, interruptionTexts.Length)];
        if (curInterruptionCoroutine != null)
            StopCoroutine(curInterruptionCoroutine);
        curInterruptionCoroutine = StartCoroutine(CoDialogueInterruption());
    }

    private IEnumerator CoDialogueInterruption()
    {
        isWaitingForInterruption = true;
        // The reading time is taken from the interruption line itself, which shows in its own text
        // field while the main line stays on screen.
        yield return new WaitForSeconds(textInterruption.text.Length * dialogueDurationFactor);
        textInterruption.text = string.Empty;
        isWaitingForInterruption = false;
    }
	#endregion

    /// <summary>
    /// Only acts while a player node is waiting; the answer's enum name is compared with each
    /// option's comment, and the first match is selected. An unmatched answer leaves the node
    /// waiting.
    /// </summary>
    public void Answer(ANSWER answer)
    {
        if (isWaitingForAnswer)
        {
            for (int i = 0; i < dialogue.nodeData.playerComments.Length; i++)
            {
                if (dialogue.nodeData.playerComments[i] == answer.ToString())
                {
                    isWaitingForAnswer = false;
                    dialogue.nodeData.selectedOption = i;
                    dialogue.Next();
                    Debug.Log("ANSWER " + answer + " OK");
                    return;
                }
            }
        }
    }

    // ***Interruptions Calls***
    #region Calls
    public void FartInTheAir(FART_SOUND_LEVEL fartLevel)
    {
        // The counter goes up before the level checks, so even a SMALL fart counts toward opening
        // the window, though it shows no line.
        fartCpt++;
        if (fartLevel == FART_SOUND_LEVEL.SMALL)
            ChangeMood(MOOD_CHANGE.BIT_LESS);
        else if (fartLevel == FART_SOUND_LEVEL.MEDIUM)
        {
            ChangeMood(MOOD_CHANGE.LESS);
            DialogueInterruption(grossInterruptions);
        }
        else if (fartLevel == FART_SOUND_LEVEL.LOUD)
        {
            ChangeMood(MOOD_CHANGE.LOT_LOT_LESS);
            DialogueInterruption(grossInterruptions);
        }
    }

    /// <summary>
    /// withText false lowers the mood without showing a line.
    /// </summary>
    public void Weird(bool withText = true)
    {
        ChangeMood(MOOD_CHANGE.BIT_LESS);
        if (withText)
            DialogueInterruption(weirdInterruptions);
    }

    public void Kick()
    {
        ChangeMood(MOOD_CHANGE.BIT_LESS);
        DialogueInterruption(kickInterruptions);
    }

    /// <summary>
    /// The face number is whatever follows the FACE_ prefix: FACE_12 splits to "12" and shows
    /// faces[12], so faces must have an entry for every number used by the dialogue and the scenes.
    /// </summary>
    public void ChangeFace(string face)
    {
        int index = int.Parse(face.Split(new string[] { "FACE_" }, StringSplitOptions.RemoveEmptyEntries)[0]);
        sRenderer.sprite = faces[index];
    }
    #endregion

    // ***Interruptions Dialogue***
    #region Dialogues
    //By getting Out
    private IEnumerator OpenWindow()
    {
        // The boss leaves for a fixed two seconds between the two lines; the window sprite and
        // collider change while he is hidden, and windowOpened is set only then.
        isWaitingForInterruption = true;
        isHere = false;

        player.LookAt(player.lookAtEnemyAngles);

        text.text = windowOpeningInterruptions[0];
        ChangeFace("FACE_3");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = string.Empty;
        sRenderer.enabled = false;
        yield return new WaitForSeconds(2);

        windowRenderer.sprite = windowOpenedSprite;
        windowCollider.enabled = true;

        windowOpened = true;

        sRenderer.enabled = true;
        text.text = windowOpeningInterruptions[1];
        ChangeFace("FACE_6");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        // Puts back the interrupted boss line; the dialogue resumes once the pause flag clears.
        text.text = curText;

        isHere = true;
        isWaitingForInterruption = false;
    }

    //Triad Plan
    public void DrinkWith()
    {
        // Ignored while the boss is away or already drunk; otherwise each call advances the count
        // and plays the matching scene.
        if (!isHere || drunk)
            return;
        drinksCpt++;
        if (drinksCpt == 1)
            StartCoroutine(CoDrinkWith01());
        else if (drinksCpt == 2)
            StartCoroutine(CoDrinkWith02());
        else if (drinksCpt == 3)
            StartCoroutine(CoDrinkWith03());
        else if (drinksCpt == 4)
            StartCoroutine(CoDrinkWith04());
    }

    private IEnumerator CoDrinkWith01()
    {
        player.LookAt(player.lookAtEnemyAngles);
        // If another scene holds the pause flag, the drink waits for it; a DrinkWith call during
        // this wait still passes the isHere check and counts.
        yield return new WaitWhile(() => isWaitingForInterruption);
        isWaitingForInterruption = true;
        isHere = false;

        text.text = drinksInterruptions[0];
        ChangeFace("FACE_8");
        AudioManager.Instance.Play(AudioManager.Instance.tchin);
        yield return new WaitForSeconds(1);

        text.text = string.Empty;
        ChangeFace("FACE_9");
        AudioManager.Instance.Play(AudioManager.Instance.drink);
        yield return new WaitForSeconds(0.5f);

        ChangeFace("FACE_8");
        text.text = curText;

        isHere = true;
        isWaitingForInterruption = false;
    }

    private IEnumerator CoDrinkWith02()
    {
        player.LookAt(player.lookAtEnemyAngles);
        yield return new WaitWhile(() => isWaitingForInterruption);
        isWaitingForInterruption = true;
        isHere = false;

        text.text = drinksInterruptions[0];
        ChangeFace("FACE_8");
        AudioManager.Instance.Play(AudioManager.Instance.tchin);
        yield return new WaitForSeconds(1);

        text.text = string.Empty;
        ChangeFace("FACE_9");
        AudioManager.Instance.Play(AudioManager.Instance.drink);
        yield return new WaitForSeconds(0.5f);

        text.text = drinksInterruptions[1];
        ChangeFace("FACE_8");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[2];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = curText;

        isHere = true;
        isWaitingForInterruption = false;
    }

    private IEnumerator CoDrinkWith03()
    {
        player.LookAt(player.lookAtEnemyAngles);
        yield return new WaitWhile(() => isWaitingForInterruption);
        isWaitingForInterruption = true;
        isHere = false;

        text.text = drinksInterruptions[0];
        ChangeFace("FACE_8");
        AudioManager.Instance.Play(AudioManager.Instance.tchin);
        yield return new WaitForSeconds(1);

        text.text = string.Empty;
        ChangeFace("FACE_9");
        AudioManager.Instance.Play(AudioManager.Instance.drink);
        yield return new WaitForSeconds(0.5f);

        text.text = drinksInterruptions[3];
        ChangeFace("FACE_8");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[4];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[5];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[6];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = curText;

        isHere = true;
        isWaitingForInterruption = false;
    }

    private IEnumerator CoDrinkWith04()
    {
        player.LookAt(player.lookAtEnemyAngles);
        yield return new WaitWhile(() => isWaitingForInterruption);
        isWaitingForInterruption = true;
        isHere = false;

        text.text = drinksInterruptions[0];
        ChangeFace("FACE_8");
        AudioManager.Instance.Play(AudioManager.Instance.tchin);
        yield return new WaitForSeconds(1);

        text.text = string.Empty;
        ChangeFace("FACE_9");
        AudioManager.Instance.Play(AudioManager.Instance.drink);
        yield return new WaitForSeconds(0.5f);

        text.text = drinksInterruptions[7];
        ChangeFace("FACE_8");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[8];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[9];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[10];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[11];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[12];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[13];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);
        text.text = drinksInterruptions[14];
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        drunk = true;

        ObjectiveManager.Instance.SetObjectiveDone(OBJECTIVE.TRIAD_PLAN);

        text.text = curText;

        isHere = true;
        isWaitingForInterruption = false;
    }

    //By spiting
    public void Spit()
    {
        // Spitting in general is a small mood loss; on the table it is a larger one and turns the
        // player toward the boss.
        ChangeMood(MOOD_CHANGE.BIT_LESS);
        DialogueInterruption(grossInterruptions);
    }

    public void SpitOnTable()
    {
        ChangeMood(MOOD_CHANGE.LOT_LESS);
        player.LookAt(player.lookAtEnemyAngles);
        DialogueInterruption(grossInterruptions);
    }

    public void SpitOnFace()
    {
        // Only starts while the boss is at the table; the scene itself then waits for any running
        // scene to finish.
        if (!isHere)
            return;

        StartCoroutine(CoSpitOnFace());
    }

    private IEnumerator CoSpitOnFace()
    {
        player.LookAt(player.lookAtEnemyAngles);
        yield return new WaitWhile(() => isWaitingForInterruption);
        isWaitingForInterruption = true;
        isHere = false;

        if (alreadySpit)
        {
            text.text = grossInterruptions[UnityEngine.Random.Range(0, grossInterruptions.Length)];
        }
        else
        {
            text.text = spitInterruptions[0];
        }
        // The line is set before the mood change so that, if the kill sequence starts, it replaces
        // this line at once.
        ChangeMood(MOOD_CHANGE.LESS);
        // A spit that starts the kill sequence leaves the boss, the text and the guard to it.
        if (mood <= 0)
            yield break;
        ChangeFace("FACE_22");
        yield return new WaitForSeconds(text.text.Length * dialogueDurationFactor);

        text.text = string.Empty;
        sRenderer.enabled = false;
        // The boss stays away for ten seconds, which is the window in which StealDiamond can
        // succeed, and the WaitWhile keeps him away until a theft that is running has finished.
        yield return new WaitForSeconds(10);

        yield return new WaitWhile(() => isStealing);
        ChangeFace("FACE_1");
        sRenderer.enabled = true;
        text.text = curText;

        isHere = true; 
        isWaitingForInterruption = false;

        alreadySpit = true;
    }


    //By stealing a Diamond
    public void StealDiamond()
    {
        // Once a theft has started or finished, later calls do nothing; with the boss present the
        // player is caught instead.
        if (isStealing || haveStolen)
            return;
        if (isHere)
        {
            StartCoroutine(CoBusted());
            return;
        }
        StartCoroutine(CoStealDiamond());
    }

    private IEnumerator CoBusted()
    {
        // Getting caught costs no mood; the fixed 17-character line pauses the dialogue for 1.7
        // seconds at a factor of 0.1.
        isWaitingForInterruption = true;
        player.LookAt(player.lookAtEnemyAngles);
        textInterruption.text = "Don't touch that!";
        yield return new WaitForSeconds(textInterruption.text.Length * dialogueDurationFactor);
        textInterruption.text = string.Empty;
        isWaitingForInterruption = false;
    }

    private IEnumerator CoStealDiamond()
    {
        // The painting opens, the safe opens and empties, and both close, half a second per step,
        // two seconds in all, before the objective is recorded.
        isStealing = true;
        paintingRender.sprite = paintingOpen;
        yield return new WaitForSeconds(0.5f);
        paintingRender.sprite = safeOpen;
        yield return new WaitForSeconds(0.5f);
        paintingRender.sprite = safeEmpty;
        yield return new WaitForSeconds(0.5f);
        paintingRender.sprite = paintingOpen;
        yield return new WaitForSeconds(0.5f);
        paintingRender.sprite = painting;
        isStealing = false;
        haveStolen = true;

        ObjectiveManager.Instance.SetObjectiveDone(OBJECTIVE.STEAL_DIAMOND);
    }

        #endregion
}
