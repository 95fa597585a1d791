/*
 * Singleton that runs a timed minigame about breaking objects. Start caches the UI parents and
 * their animators, then starts StartBreakablesMinigame. That method waits for loading, resets
 * state, and sets a countdown of 3 with startingMinigame on. DecreaseCountdown ticks come from
 * outside; at zero, Go starts the clock and lets patobox walk. Update runs the timer and shows it
 * as "mm : ss", and calls StopBreakablesMinigame when time or breakables run out. It also drains
 * the combo through SubtractCombo once comboTimer expires. Stopping shows AWESOME! or TIME UP!,
 * then calls NpcController's minigame-over event one second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;

public class FloorManager : MonoBehaviour {

    public static FloorManager Instance { get; private set; }

    public NpcController npcController;
    public int breakableCount;
    public int countdown;
    public float timer;
    /// <summary>
    /// 120 seconds, shown as "02 : 00".
    /// </summary>
    private float maxTime = 120f;
    public bool minigameIsActive;
    public bool startingMinigame;
    public bool won;

    public GameObject canvasMinigameRompibles;
    public Text timerText;
    public Text leftToBreakText;
    public Text countdownText;
    public Text comboText;
    [HideInInspector]
    public GameObject timerObj;
    [HideInInspector]
    public GameObject leftToBreakObj;
    [HideInInspector]
    public GameObject countdownObj;
    [HideInInspector]
    public GameObject comboObj;

    public Transform minigameBreakables;
    private Transform minigameBreakablesParent;
    private int toBreak;

    [HideInInspector]
    public Animator leftToBreakAnim;
    [HideInInspector]
    public Animator blackCanvasAnim;
    [HideInInspector]
    public Animator comboAnim;
    [HideInInspector]
    public Animator countdownAnim;
    [HideInInspector]
    public Animator timerAnim;

    public Patobox3DController patobox;


    private float roundedTimer;
    private float minutes;
    private float seconds;
    private string timerString;


    private bool highlightWasSet;

    /// <summary>
    /// Reduced every frame in Update; the combo ends once it reaches zero or below.
    /// </summary>
    public float comboTimer;
    public float maxComboTime = 1.5f;
    public int comboCount;
    public AudioSource cheers;
    public AudioSource[] snaps;

    public bool ongoingCombo;
    private bool ongoingDecrease;

    public const string highlight = "highlight";
    public const string increase = "increase";
    public const string fadeOut = "fadeOut";
    public const string on = "on";
    public const string finish = "finish";
    private const string subtract = "subtract";

    private const string vacio = "";
    private const string cero = "0";
    private const string leftToBreak = "LEFT TO BREAK: ";
    private const string comboX = "COMBO x";

    private const string gogogo = "GO!";
    private const string awesone = "AWESOME!";
    private const string timeUp = "TIME UP!";

    private const string invoke_miniGame = "Call_MinigameOver";

    void Awake()
    {
        // Set in Awake so other components can use Instance in their own Start.
        Instance = this;
        
    }

    // Use this for initialization
    void Start () {

        timerObj = timerText.transform.parent.gameObject;
        timerAnim = timerObj.GetComponent<Animator>();

        leftToBreakObj = leftToBreakText.transform.parent.gameObject;
        leftToBreakAnim = leftToBreakObj.GetComponent<Animator>();

        countdownObj = countdownText.transform.parent.gameObject;
        countdownAnim = countdownObj.GetComponent<Animator>();

        comboObj = comboText.transform.parent.gameObject;
        comboAnim = comboObj.GetComponent<Animator>();

        StartCoroutine(StartBreakablesMinigame());
        sBuilder = new StringBuilder();
    }
	
	// Update is called once per frame
	void Update () {

        if (minigameIsActive)
        {
            firstZero = string.Empty;
            thirdZero = string.Empty;

            // For example, timer 75.4 gives minutes 1 and seconds 15, shown as "01 : 15"; timer
            // 9.7 gives "00 : 09".
            timer -= Time.deltaTime;
            roundedTimer = Mathf.Floor(timer);
            minutes = Mathf.Floor(timer / 60);
            seconds = Mathf.Floor(timer % 60);

            firstZero = minutes >= 10 ? string.Empty : cero;
            thirdZero = seconds >= 10 ? string.Empty : cero;

            sBuilder.Length = 0;
            sBuilder.Append(firstZero);
            sBuilder.Append(minutes);
            sBuilder.Append(" : ");
            sBuilder.Append(thirdZero);
            sBuilder.Append(seconds);

            timerString = sBuilder.ToString();

            timerText.text = timerString;

            // The floor makes the game end once less than a second remains; for example, 0.9
            // floors to 0.
            if (Mathf.Floor(timer) <= 0 || breakableCount <= 0)
            {
                StopBreakablesMinigame();
            }

            if (!highlightWasSet)
            {
                // The highlight turns on once at 11 seconds or less; the flag stops it being set
                // again every frame.
                if (timer <= 11)
                {
                    if (minigameIsActive)
                    {
                        timerAnim.SetBool(highlight, true);
                        highlightWasSet = true;
                    }
                }
            }

            leftToBreakText.text = leftToBreak + breakableCount;
            comboText.text = comboX + comboCount;
        }
        else
        {
            timerObj.SetActive(false);
            leftToBreakObj.SetActive(false);
            comboObj.SetActive(false);
        }

        if (startingMinigame)
        {
            countdownText.gameObject.SetActive(true);
            if (countdown > 0)
            {
                countdownText.text = string.Empty + countdown;
            }
            else
            {
                countdownText.text = gogogo;
            }
        }

        // When the combo expires, a single hit just resets to 0 (unless a drain is running). A
        // larger combo is drained one at a time while the game is active. Clearing ongoingCombo
        // lets the drain start only once per combo.
        if (comboTimer <= 0f)
        {
            comboTimer = 0f;
            if (comboCount == 1)
            {
                if (!ongoingDecrease)
                {
                    comboCount = 0;
                }
            }
            else if (ongoingCombo && minigameIsActive)
            {
                StartCoroutine(SubtractCombo());
            }
            ongoingCombo = false;
        }
        comboTimer -= Time.deltaTime;

    }

    #region Minigame
    public IEnumerator StartBreakablesMinigame()
    {
        if (LoadingManager.Instance != null)
        {
            while (LoadingManager.Instance.isLoading)
            {
                yield return null;
            }
        }
        won = false;
        if (minigameIsActive)
        {
            StopBreakablesMinigame();
        }
        countdownAnim.SetTrigger(fadeOut);
        canvasMinigameRompibles.SetActive(true);
        countdown = 3;
        startingMinigame = true;
        timer = maxTime;
        // The target is the child count minus four; for example, 30 children give 26 to break.
        toBreak = minigameBreakables.childCount - 4;
        breakableCount = toBreak;
        timerAnim.SetBool(highlight, false);
        highlightWasSet = false;
        patobox.PauseWalk();
    }

    public void StopBreakablesMinigame()
    {
        minigameIsActive = false;
        timerAnim.SetBool(highlight, false);
        highlightWasSet = false;
        countdownAnim.SetBool(finish, true);
        countdownAnim.SetTrigger(fadeOut);
        // After a win, later calls only reset the animators, with no message and no delayed
        // callback.
        if (won)
        {
            return;
        }
        if (breakableCount <= 0)
        {
            cheers.pitch = 1.5f;
            cheers.Play();
            countdownText.gameObject.SetActive(true);
            countdownText.text = awesone;
            won = true;
        }
        else
        {
            countdownText.gameObject.SetActive(true);
            countdownText.text = timeUp;
        }
        // Invoked by method name after one second.
        Invoke(invoke_miniGame,1);
    }

    public void Go()
    {
        startingMinigame = false;
        minigameIsActive = true;
        patobox.ResumeWalk();
        timerObj.SetActive(true);
        leftToBreakObj.SetActive(true);
        comboObj.SetActive(true);
    }
    #endregion

    #region Combo
    private string firstZero;
    private string thirdZero;
    private StringBuilder sBuilder;

    public void DecreaseCountdown()
    {
        // After a win, any tick hides the minigame canvas.
        if (won)
        {
            canvasMinigameRompibles.SetActive(false);
        }
        // For example, 3 → 2 → 1 → 0 shows GO! and calls Go; one more tick, at -1, hides the
        // countdown text.
        countdown--;
        if (countdown == 0)
        {
            countdownText.text = gogogo;
            countdownAnim.SetTrigger(fadeOut);
            Go();
        }
        if (countdown < 0)
        {
            countdownText.gameObject.SetActive(false);
        }
    }

    private void Call_MinigameOver()
    {
        npcController.Event_MinigameOver();
    }

    /// <summary>
    /// Each pass removes one from comboCount and from breakableCount, plays a snap, and starts
    /// again after 0.05 s until comboCount reaches 0. A combo of 3 therefore drains in about 0.1 s
    /// and takes 3 off breakableCount.
    /// </summary>
    public IEnumerator SubtractCombo()
    {
        if (won || ongoingCombo)
        {
            yield return null;
        }
        ongoingCombo = false;
        ongoingDecrease = true;
        comboCount--;
        breakableCount--;
        comboAnim.SetTrigger(subtract);
        leftToBreakAnim.SetTrigger(increase);
        // comboCount % 2 switches between the two snap sources, using the already reduced count;
        // for example, 2 uses snaps[0].
        if (snaps[comboCount % 2].isPlaying)
        {
            snaps[comboCount % 2].Stop();
        }
        snaps[comboCount % 2].Play();

        if (comboCount <= 0)
        {
            ongoingDecrease = false;
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(.05f);
            StartCoroutine(SubtractCombo());
        }
    }
    #endregion
}
