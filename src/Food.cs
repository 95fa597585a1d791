/*
 * A pooled food item that a pipe places at its spawn point and sets up with SetupComida. Update
 * first eases it a short way down along its -up axis, then it waits, then it falls a long way. A
 * fall ends when it touches the catching box or runs out of time. On contact, the box attaches the
 * item if that side is free; otherwise the item detaches and an Animator clip takes over its
 * motion. Apaga, StartDripL/R and FinishDrip end its life: they score it on pizzi or report it to
 * the generator's Place. The state field is what FoodGenerator.GetFood reads to find a free item.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    public float speed;
    public Sprite[] sprites;
    public bool left;
    public Pizzicanatra pizzi;
    public PizziAudio pizziAudio;

    const string tagPatoBox = "Patobox", tagPiso = "Piso";
    const string animPlaceL = "FoodPlaceL", animPlaceR = "FoodPlaceR";
    const string animThrowL = "FoodThrowL", animThrowR = "FoodThrowR";
    const string animBounceL = "FoodBounceL", animBounceR = "FoodBounceR";
    const string animThrowBounceL = "ThrowBounce_L", animThrowBounceR = "ThrowBounce_R";
    const string animDropR = "FoodDropR", animDropL = "FoodDropL";
    const string apagaObjeto = "Apaga";


    TipoComida tipo;
    NombreComida nombre;
    EstadoComida estado;
    SpriteRenderer mySpriteR;
    Animator myAnimator;
    FoodGenerator generator;

    const string metodoFall = "IniciaFall";
    /// <summary>
    /// Durations in seconds: 1.3 for the fall and 0.3 for the first short move. Distances are in
    /// world units along -up: 950 for the fall and 80 for the first move.
    /// </summary>
    float lerpTime = 1.3f, currentLerpTime;
    float lerpTimeShow = 0.3f;
    Vector3 startPos, endPos, initScale;
    float moveDistance = 950, showDistance = 80;
    public GameObject rataAnim;

    /// <summary>
    /// Caches the parent's generator and leaves the item hidden and Inactive, which makes it
    /// available to GetFood. The scale saved here is restored on every reuse. The first child is
    /// taken as the rat overlay.
    /// </summary>
    private void Awake()
    {
        generator = transform.parent.GetComponent<FoodGenerator>();
        myAnimator = GetComponent<Animator>();
        mySpriteR = GetComponent<SpriteRenderer>();
        estado = EstadoComida.Inactive;
        gameObject.SetActive(false);
        initScale = transform.localScale;
        rataAnim = transform.GetChild(0).gameObject;
    }

    /// <summary>
    /// Clears pose, animator, overlay and tint left over from a previous use. The 80-unit target is
    /// measured from the current position, so the caller must move the item to the spawn point
    /// before calling.
    /// </summary>
    public void SetupComida(NombreComida nombre, bool left)
    {
        this.nombre = nombre;
        estado = EstadoComida.Showing;
        gameObject.SetActive(true);
        this.left = left;
        transform.localScale = initScale;
        transform.rotation = Quaternion.identity;
        myAnimator.enabled = false;
        rataAnim.SetActive(false);
        mySpriteR.color = Color.white;

        startPos = transform.position;
        endPos = transform.position - transform.up * showDistance;
        currentLerpTime = 0;

        // sprites is indexed by the enum value, so it must be ordered like NombreComida. A rat
        // hides its base sprite with zero alpha and shows the animated child instead; CheckRata
        // reverses that.
        switch (this.nombre)
        {
            case NombreComida.Queso:
                mySpriteR.sprite = sprites[(int)NombreComida.Queso];
                break;
            case NombreComida.Rata:
                mySpriteR.sprite = sprites[(int)NombreComida.Rata];
                mySpriteR.color = new Color(1,1,1, 0);
                rataAnim.gameObject.SetActive(true);
                break;
            case NombreComida.Tomate:
                mySpriteR.sprite = sprites[(int)NombreComida.Tomate];
                break;
            case NombreComida.Calcetin:
                mySpriteR.sprite = sprites[(int)NombreComida.Calcetin];
                break;
            case NombreComida.Zanahoria:
                mySpriteR.sprite = sprites[(int)NombreComida.Zanahoria];
                break;
            case NombreComida.Carne:
                mySpriteR.sprite = sprites[(int)NombreComida.Carne];
                break;
            case NombreComida.Apio:
                mySpriteR.sprite = sprites[(int)NombreComida.Apio];
                break;
            case NombreComida.Pescado:
                mySpriteR.sprite = sprites[(int)NombreComida.Pescado];
                break;
            case NombreComida.Cebolla:
                mySpriteR.sprite = sprites[(int)NombreComida.Cebolla];
                break;
        }
    }

    /// <summary>
    /// Both moving states ease with 1 - cos(t·π/2), which starts slow and speeds up. Halfway
    /// through, t = 0.5 gives 1 - cos(π/4) ≈ 0.29 of the distance. Other states are not moved here.
    /// </summary>
    void Update()
    {
        if (estado == EstadoComida.Showing)
        {
            // When the short move finishes, the item enters Waiting, which Update ignores.
            // IniciaFall, called by name through Invoke, switches it to Falling 0.4 s later with a
            // target 950 units further down.
            if (currentLerpTime >= lerpTimeShow)
            {
                estado = EstadoComida.Waiting;
        

                startPos = transform.position;
                endPos = transform.position - transform.up * moveDistance;

                currentLerpTime = 0;
                Invoke(metodoFall, .4f);
                return;
            }

            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTimeShow)
            {
                currentLerpTime = lerpTimeShow;
            }

            float perc = currentLerpTime / lerpTimeShow;
            perc = 1 - Mathf.Cos(perc * Mathf.PI * 0.5f);

            transform.position = Vector3.Lerp(startPos, endPos, perc);
        }
        else if (estado == EstadoComida.Falling)
        {
            // This check runs before the frame's step, so the item stays at the end point for one
            // more frame. A fall that nothing catches ends here without scoring and without
            // calling Place.
            if (currentLerpTime >= lerpTime)
            {
                estado = EstadoComida.Inactive;
                gameObject.SetActive(false);
            }

            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            perc = 1 - Mathf.Cos(perc * Mathf.PI * 0.5f);

            transform.position = Vector3.Lerp(startPos, endPos, perc);
        }
    }

    /// <summary>
    /// Only a Falling item reacts to the box, so contacts with an item that is already Grabbed,
    /// Dropped or thrown do nothing. The side flag set at setup picks which slot is checked. A free
    /// slot takes the item; a taken one makes it bounce off through the side's clip.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == tagPatoBox)
        {
            if (estado == EstadoComida.Falling)
            {
                PizziPatobox patoBox = col.GetComponent<PizziPatobox>();

                if (left)
                {
                    if (!patoBox.GetOcupadoLeft())
                    {
                        estado = EstadoComida.Grabbed;
                        col.GetComponent<PizziPatobox>().AttachFood(left, transform);
                        
                    }
                    else
                    {
                        transform.parent = null;
                        estado = EstadoComida.Dropped;
                        myAnimator.enabled = true;
                        myAnimator.Play(animBounceL, 0, 0);
                    }
                }
                else
                {
                    if (!patoBox.GetOcupadoRight())
                    {
                        estado = EstadoComida.Grabbed;
                        col.GetComponent<PizziPatobox>().AttachFood(left, transform);
                    }
                    else
                    {
                        transform.parent = null;
                        estado = EstadoComida.Dropped;
                        myAnimator.enabled = true;
                        myAnimator.Play(animBounceR, 0, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read by FoodGenerator.GetFood to pick an Inactive item for reuse.
    /// </summary>
    public EstadoComida GetEstado()
    {
        return estado;
    }

    /// <summary>
    /// Detaches the item from its holder and restarts the side's place clip from time zero. Update
    /// leaves Dropped items alone, so the clip supplies the motion.
    /// </summary>
    public void Sueltame(bool left)
    {
        transform.parent = null;
        estado = EstadoComida.Dropped;
        myAnimator.enabled = true;

        if (left)
        {
            myAnimator.Play(animPlaceL, 0, 0);
        }
        else
        {
            myAnimator.Play(animPlaceR, 0, 0);
        }

        startPos = transform.position;
        endPos = transform.position - transform.up * moveDistance;

        currentLerpTime = 0;
    }

    /// <summary>
    /// Same as Sueltame, but with the throw clips and the Threw state. That state also keeps Update
    /// and the trigger handler out.
    /// </summary>
    public void Lanzame(bool left)
    {
        transform.parent = null;
        estado = EstadoComida.Threw;
        myAnimator.enabled = true;

        if (left)
        {
            myAnimator.Play(animThrowL, 0, 0);
        }
        else
        {
            myAnimator.Play(animThrowR, 0, 0);
        }
    }

    /// <summary>
    /// Turning the animator off whenever the item is hidden means a reused item starts with no clip
    /// running. Only a drop, throw or bounce switches it back on.
    /// </summary>
    private void OnDisable()
    {
        myAnimator.enabled = false;
    }

    /// <summary>
    /// Reason 1 scores on pizzi: bad for the sock and the rat, good for everything else. Reason 0
    /// passes the name to the generator's Place. Any other value only hides the item.
    /// </summary>
    void Apaga(int razonApaga) //0 al suelo, 1 atrapada
    {
        gameObject.SetActive(false);
        estado = EstadoComida.Inactive;

        if (razonApaga == 1)
        {
            if (nombre == NombreComida.Calcetin || nombre == NombreComida.Rata)
            {
                pizzi.GetHitFoodBad();
            }
            else
            {
                pizzi.GetHitFoodGood();
            }
        }
        else if(razonApaga == 0)
        {
            generator.Place(nombre);
        }
    }

    /// <summary>
    /// If pizzi is idle, the hit counts at once. Good food disappears and reports a good hit; bad
    /// food reports a bad hit only. If pizzi is busy, the left throw-bounce clip plays instead.
    /// </summary>
    void StartDripL()
    {
        if (nombre == NombreComida.Calcetin || nombre == NombreComida.Rata)
        {
            if (pizzi.isIdle())
            {
                pizzi.GetHitFoodBad();
            }
            else
            {
                myAnimator.Play(animThrowBounceL);
            }
        }
        else
        {
            if(pizzi.isIdle())
            {
                gameObject.SetActive(false);
                estado = EstadoComida.Inactive;
                pizzi.GetHitFoodGood();
            }
            else
            {
                myAnimator.Play(animThrowBounceL);
            }
        }
    }

    /// <summary>
    /// Mirror of StartDripL, using the right throw-bounce clip.
    /// </summary>
    void StartDripR()
    {
        if(nombre == NombreComida.Calcetin || nombre == NombreComida.Rata)
        {
            if (pizzi.isIdle())
            {
                pizzi.GetHitFoodBad();
            }
            else
            {
                myAnimator.Play(animThrowBounceR);
            }
        }
        else
        {
            if (pizzi.isIdle())
            {
                gameObject.SetActive(false);
                estado = EstadoComida.Inactive;
                pizzi.GetHitFoodGood();
            }
            else
            {
                myAnimator.Play(animThrowBounceR);
            }
        }
    }

    /// <summary>
    /// Hides the item without scoring and makes it available to GetFood again.
    /// </summary>
    void FinishDrip()
    {
        gameObject.SetActive(false);
        estado = EstadoComida.Inactive;
    }

    /// <summary>
    /// Invoked by name from Update 0.4 s after the short move ends. This is the only place a
    /// Waiting item starts falling.
    /// </summary>
    void IniciaFall()
    {
        estado = EstadoComida.Falling;
    }

    /// <summary>
    /// Detaches the item and hands its motion to the left drop clip. Unlike Sueltame, no start time
    /// is passed to Play.
    /// </summary>
    public void DropMeL()
    {
        transform.parent = null;
        estado = EstadoComida.Dropped;
        myAnimator.enabled = true;
        myAnimator.Play(animDropL);
    }

    public void DropMeR()
    {
        transform.parent = null;
        estado = EstadoComida.Dropped;
        myAnimator.enabled = true;
        myAnimator.Play(animDropR);
    }

    public void PlaySplashSound()
    {
        pizziAudio.splashFood.Play();
    }

    /// <summary>
    /// Shows the rat's base sprite at full alpha and hides the animated child. For any other food
    /// this does nothing.
    /// </summary>
    public void CheckRata()
    {
        if(nombre == NombreComida.Rata)
        {
            mySpriteR.color = new Color(1, 1, 1, 1);
            rataAnim.SetActive(false);
        }
    }

}
