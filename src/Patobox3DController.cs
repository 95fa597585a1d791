/*
 * Controls the player while exploring. Input handlers are subscribed 0.1 s after enabling; until
 * then isPause blocks them. Stick input moves a CharacterController with gravity and turns the
 * player, punches trigger the IInteractive found by a capsule cast repeated every 0.02 s, and an
 * item-get message or a starting minigame stops movement. Checkpoint triggers store a respawn
 * pose, and touching a searchlight collider fades the screen and teleports the player back to it.
 * The punching flag and rotationSpeed are shared by Update, PauseWalk, ResumeWalk and the move
 * handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Patobox3DController : MonoBehaviour {

    private CharacterController charactercontroller;

    public Animator myAnim;
    [SerializeField]
    private Animator bobEffecAnimator;
    /// <summary>
    /// Speed range for stick movement; for example with min 2 and max 10, stick 0.5 gives 2 + 0.5 ×
    /// 8 = 6, stick 1 gives 10, and stick -1 gives 2 - 12 = -10.
    /// </summary>
    [SerializeField] private float min, max, rotationSpeed;
    [SerializeField] private LayerMask capsuleCastLayer;

    /// <summary>
    /// Cached in Awake so Update and ResumeWalk can restore rotation after it is zeroed.
    /// </summary>
    private float initialRotationSpeed;
    private Vector3 moveDirection;
    /// <summary>
    /// Units per second squared subtracted from moveDirection.y on every move call; the value
    /// builds up only while airborne, since a grounded call rebuilds moveDirection with y 0.
    /// </summary>
    private const float gravity = 80.0f;
    public bool punching;
    private Transform patoBoxTransform;
    private SpriteRenderer patoboxRender;
    /// <summary>
    /// Interactive currently in front of the player, kept up to date by CheckIfTriggerInteractive
    /// and triggered by punches.
    /// </summary>
    public IInteractive interactiveTouching;
    private Vector3 capsuleCastTop;
    private Vector3 capsuleCastBottom;

    public Animator fadeToBlack;
    /// <summary>
    /// Pose stored by the last checkpoint entered and used by WaitForFade; before any checkpoint
    /// the position is Vector3.zero.
    /// </summary>
    private Vector3 respawnPosition;
    private  Quaternion respawnRotation;
    private  Breakable currentBreakable;
    public bool haveCardKey;
    public bool isPause;

    private const string punchRight = "punchRight";
    private const string punchLeft = "punchLeft";
    private const string rotando = "rotando";
    private const string tag_checkpoint = "checkpoint";
    private const string tag_searchLightCollider = "searchlightCollider";
    private const string tag_loadingTrigger = "LoadingTrigger";
    private const string invoke_interactive = "CheckIfTriggerInteractive";
    private const string trigger_fadeTo = "fadeTo";
    private const string trigger_fadeFrom = "fadeFrom";
    private const string trigger_bobEffect = "Walking";
    private const string trigger_next = "next";
    private const string animState_itemGet = "itemGet";

    public AudioClip[] stepSounds;
    public AudioClip punchSound;
    private AudioSource myAudio;
    private bool delayFootstep;


    public Animator getItemMsgAnim;

    void Awake()
    {
        // Read in Awake, before Update can zero rotationSpeed.
        initialRotationSpeed = rotationSpeed;
    }

    void Start()
    {
        charactercontroller = GetComponent<CharacterController>();
        myAnim = GetComponent<Animator>();
        patoBoxTransform = GetComponent<Transform>();
        patoboxRender = GetComponent<SpriteRenderer>();
        moveDirection = Vector3.zero;
        interactiveTouching = null;
        haveCardKey = false;
        myAudio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Runs every frame, so rotation stays off while a minigame is starting or a punch is in
    /// progress and comes back as soon as both end.
    /// </summary>
    void Update()
    {
        if(FloorManager.Instance != null && FloorManager.Instance.startingMinigame)
        {
            rotationSpeed = 0;
        }
        else
            rotationSpeed= punching ? 0:initialRotationSpeed;
    }

    private void OnEnable()
    {
        StartCoroutine(DelayOnPlayerInputSubscription());
        // Blocks input until DelayOnPlayerInputSubscription finishes.
        isPause = true;
        // Starts the interactive check after 1 s and repeats it every 0.02 s; CancelInvoke in
        // OnDisable stops it.
        InvokeRepeating(invoke_interactive, 1, 0.02f);
    }

    private void OnDisable()
    {
        InputManager.Instance.OnInput -= OnPlayerInput;
        InputManager.Instance.OnInputExploration -= OnPlayerInputMove;
        CancelInvoke();
    }

    private void OnTriggerEnter(Collider col)
    {
        // Every checkpoint records the respawn pose; one that also carries a SearchlightTrigger
        // either destroys itself when it has no searchlightsParent or sets that parent's active
        // state to onOrOff.
        if (col.CompareTag(tag_checkpoint))
        {
            if (col.GetComponent<SearchlightTrigger>())
            {
                if (col.GetComponent<SearchlightTrigger>().searchlightsParent == null)
                {
                    Destroy(col.gameObject);
                }
                else
                {
                    col.GetComponent<SearchlightTrigger>().searchlightsParent.SetActive(col.GetComponent<SearchlightTrigger>().onOrOff);
                }
            }
            respawnPosition = col.transform.position;
            respawnRotation = col.transform.rotation;
        }

        else if(col.CompareTag(tag_searchLightCollider))
        {
            StartCoroutine(WaitForFade());
        }
    }

    /// <summary>
    /// The 0.1 s delay before subscribing keeps input off for the first moments after enabling; the
    /// game state switches to exploring at the same time.
    /// </summary>
    private IEnumerator DelayOnPlayerInputSubscription()
    {
        yield return new WaitForSeconds(0.1f);
        InputManager.Instance.OnInput += OnPlayerInput;
        InputManager.Instance.OnInputExploration += OnPlayerInputMove;
        InputManager.Instance.ModificarGameState(GlobalValues.Gamestate.Explorando);
        isPause = false;
    }

    void OnPlayerInput(GlobalValues.PlayerInputs _input)
    {
        if (!PausaManager.Instance.isPausa && !isPause)
        {
            switch (_input)
            {
                case GlobalValues.PlayerInputs.BotonGolpeDerecho:
                    // A punch needs no punch in progress and movement allowed; it faces the
                    // sprite, plays the animation and triggers any interactive in front.
                    if (!punching && AvoidMovement())
                    {
                        patoboxRender.flipX = true;
                        myAnim.SetTrigger(punchRight);

                        if (interactiveTouching != null)
                        {
                            interactiveTouching.PlayInteractive(this);
                        }
                    }
                    // Advances an open item-get message whether or not the punch itself went
                    // through.
                    if (getItemMsgAnim != null)
                    {
                        if (getItemMsgAnim.GetCurrentAnimatorStateInfo(0).IsName(animState_itemGet))
                        {
                            getItemMsgAnim.SetTrigger(trigger_next);
                        }
                    }

                    break;

                case GlobalValues.PlayerInputs.BotonGolpeIzquierdo:
                    if (!punching && AvoidMovement())
                    {
                        patoboxRender.flipX = false;
                        myAnim.SetTrigger(punchLeft);

                        if (interactiveTouching != null)
                        {
                            interactiveTouching.PlayInteractive(this);
                        }
                    }
                    if (getItemMsgAnim != null)
                    {
                        if (getItemMsgAnim.GetCurrentAnimatorStateInfo(0).IsName(animState_itemGet))
                        {
                            getItemMsgAnim.SetTrigger(trigger_next);
                        }
                    }
                    break;

                case GlobalValues.PlayerInputs.BotonMenu:
                    PausaManager.Instance.PrenderPausa(bobEffecAnimator);
                    break;

                case GlobalValues.PlayerInputs.BotonSeleccionar:
                    break;
            }
        }
    }

    void OnPlayerInputMove(Vector2 _leftStick, Vector2 _rightStick)
    {
        // The whole move step, including gravity, is skipped while paused or while AvoidMovement
        // returns false.
        if (!PausaManager.Instance.isPausa && !isPause && AvoidMovement())
        {
            // Horizontal movement is rebuilt only on the ground; in the air the previous direction
            // is kept and only gravity changes it.
            if (charactercontroller.isGrounded)
            {
                Vector2 moveVecInput = Vector2.zero;

                float xMovement = 0.0f;
                float yMovement = 0.0f;

                if (!punching && AvoidMovement())
                {
                    //---- Left stick on x axis calculations
                    if (_leftStick.x != 0)
                    {
                        if(Mathf.Sign(_leftStick.x) ==1)
                        {
                            xMovement = min + (_leftStick.x * (max - min) / 1);
                        }
                        else
                        {
                            xMovement = min + (_leftStick.x * (max + min) / 1);
                        }
                        bobEffecAnimator.SetBool(trigger_bobEffect, true);
                    }

                    //---- Left stick on y axis calculations
                    if (_leftStick.y != 0)
                    {
                        if (Mathf.Sign(_leftStick.y) == 1)
                        {
                            yMovement = min + (_leftStick.y * (max - min) / 1);
                        }
                        else
                        {
                            yMovement = min + (_leftStick.y * (max + min) / 1);
                        }
                        bobEffecAnimator.SetBool(trigger_bobEffect, true);
                    }

                    if (_leftStick == Vector2.zero)
                    {
                        bobEffecAnimator.SetBool(trigger_bobEffect, false);
                    }

                    // Either stick can set the facing; flipX false faces right and true faces
                    // left, and rotando tells the animator that turning input is present.
                    if (_leftStick.x > 0 || _rightStick.x > 0)
                    {
                        patoboxRender.flipX = false;
                        myAnim.SetBool(rotando, true);
                    }
                    else if (_leftStick.x < 0 || _rightStick.x < 0)
                    {
                        patoboxRender.flipX = true;
                        myAnim.SetBool(rotando, true);
                    }
                    else
                    {
                        myAnim.SetBool(rotando, false);
                    }
                }
                moveDirection = moveVecInput;
                moveVecInput = new Vector2(xMovement, yMovement);
                // Stick y becomes world forward (z), and TransformDirection turns it into the
                // player's current heading.
                moveDirection = new Vector3(moveVecInput.x, 0, moveVecInput.y);
                moveDirection = patoBoxTransform.TransformDirection(moveDirection);

            }

            moveDirection.y -= gravity * Time.deltaTime;

            charactercontroller.Move(moveDirection * Time.deltaTime);

            // Turning is applied whether or not the player is grounded, scaled by rotationSpeed,
            // which Update zeroes during punches.
            patoBoxTransform.localEulerAngles += new Vector3(0, _rightStick.x * Time.deltaTime * rotationSpeed, 0);
        }

    }

    /// <summary>
    /// Casts a capsule spanning heights 2 to 9 at the player's position, radius 2.5, up to 5 units
    /// forward on capsuleCastLayer.
    /// </summary>
    private void CheckIfTriggerInteractive()
    {
        capsuleCastBottom = patoBoxTransform.localPosition;
        capsuleCastBottom.y = 2;
        capsuleCastTop = patoBoxTransform.localPosition;
        capsuleCastTop.y = 9;
        RaycastHit hit;
        
        if (Physics.CapsuleCast(capsuleCastTop, capsuleCastBottom,2.5f, patoBoxTransform.forward, out hit, 5, capsuleCastLayer))
        {
            if (hit.transform.GetComponent<IInteractive>() != null)
            {
                // A newly found interactive is shown its message only when none is held, so an
                // earlier one stays current until the cast stops finding an interactive.
                if (interactiveTouching == null)
                {
                    interactiveTouching = hit.transform.GetComponent<IInteractive>();
                    interactiveTouching.InteractMsg(true, this);
                }
                // Returning here keeps the current interactive; every other path clears it and
                // hides its message.
                return;
            }

            else
            {
                if (interactiveTouching != null)
                {
                    interactiveTouching.InteractMsg(false, this);
                    interactiveTouching = null;
                }
            }
        }
        
            if (interactiveTouching != null)
            {
                interactiveTouching.InteractMsg(false, this);
                interactiveTouching = null;
            }
    }

    /// <summary>
    /// Stops walking and turning until ResumeWalk; the punching flag also keeps Update from
    /// restoring rotation.
    /// </summary>
    public void PauseWalk()
    {
        punching = true;
        rotationSpeed = 0;
    }

    public void ResumeWalk()
    {
        punching = false;
        rotationSpeed = initialRotationSpeed;
    }

    /// <summary>
    /// Blocks movement, fades to black and ignores collisions for 1.5 s, then fades back and moves
    /// the player to the stored checkpoint pose.
    /// </summary>
    IEnumerator WaitForFade()
    {
        PauseWalk();
        fadeToBlack.SetTrigger(trigger_fadeTo);
        charactercontroller.detectCollisions = false;
        yield return new WaitForSeconds(1.5f);
        charactercontroller.detectCollisions = true;
        fadeToBlack.SetTrigger(trigger_fadeFrom);
        transform.position = respawnPosition;
        transform.rotation = respawnRotation;
        ResumeWalk();
    }

    void PlaySteps()
    {
        // Random.Range(0, 10) returns an int from 0 to 9, so only 0 passes and a step sounds on
        // about one call in ten, then DelayFootstep blocks further steps for 0.4 s.
        if (!delayFootstep && Random.Range(0,10)<= 0.5f)
        {
            myAudio.pitch = 1;
            // The int overload already returns an index from 0 to length - 1, so the rounding
            // leaves it unchanged.
            myAudio.clip = stepSounds[Mathf.RoundToInt(Random.Range(0, stepSounds.Length))];
            myAudio.Play();

            StartCoroutine(DelayFootstep());
        }
    }

    IEnumerator DelayFootstep()
    {
        delayFootstep = true;
        yield return new WaitForSeconds(0.4f);
        delayFootstep = false;
    }

    /// <summary>
    /// Returns true when movement is allowed. When getItemMsgAnim is assigned, only its object's
    /// active state decides and FloorManager is not consulted; each false result also stops the
    /// walking bob.
    /// </summary>
    bool AvoidMovement()
    {
        if (getItemMsgAnim != null)
        {
            if(getItemMsgAnim.gameObject.activeSelf)
            {
                bobEffecAnimator.SetBool(trigger_bobEffect, false);
                return false;
            }
            else
            {
                return true;
            }
        }

        if (FloorManager.Instance != null)
        {
            if(!FloorManager.Instance.startingMinigame)
            {
                return true;
            }
            else
            {
                bobEffecAnimator.SetBool(trigger_bobEffect, false);
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public void PlayPunch()
    {
        // The float overload is used because of 1.5f, so the pitch varies between 1 and 1.5.
        myAudio.pitch = Random.Range(1, 1.5f);
        myAudio.clip = punchSound;
        // Stops any sound on the source so the punch always starts from its beginning.
        if  (myAudio.isPlaying)
        {
            myAudio.Stop();
        }
        myAudio.Play();
    }
}
