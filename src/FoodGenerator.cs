/*
 * Builds the order of food dropped by two pipes and plays it. In a recipe round, three distinct
 * good ingredients are picked. PreparaIngredientes pads them with extra copies and with bad names
 * taken from everything outside the dish, then shuffles the list. ProcesaIngredientes packs the
 * names into events, and the ProcesaSecuencia coroutine plays those events on pipe1 and pipe2.
 * When a sequence ends it starts PreparaComida, an endless round of 50 random items, half of them
 * bad. That round chains the same way until StopFood is called. Place hears about items that land
 * and counts good ones toward the smelling state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FoodGenerator : MonoBehaviour
{
    /// <summary>
    /// One Food per child, filled once in Awake; GetFood hands out the first inactive one.
    /// </summary>
    List<Food> foodObjects;
    /// <summary>
    /// Built by ProcesaIngredientes and played in order by ProcesaSecuencia. Every build clears it
    /// first.
    /// </summary>
    List<FoodGenEvent> eventos;
    /// <summary>
    /// Names still waiting to become events. ProcesaIngredientes consumes it from the end.
    /// </summary>
    List<NombreComida> comidas;
    /// <summary>
    /// Counts good items placed while cooking; set back to 0 when it reaches 5.
    /// </summary>
    public int foodCounter;

    List<NombreComida> ingredientesTotales;
    /// <summary>
    /// Rebuilt every round. In a recipe round it holds every ingredient not in the dish, and Place
    /// uses it to judge what counts as wrong.
    /// </summary>
    List<NombreComida> ingredientesMalos;
    List<NombreComida> ingredientesPlatillo;
    List<NombreComida> ingredientesHoya;
    List<NombreComida> ingredientesBuenos;

    public FoodPipe pipe1, pipe2;
    public Pizzicanatra pizzicanatra;

    /// <summary>
    /// porcentajeExtraSpawn scales the dish size into the round's total item count. factorBueno is
    /// the share of that total taken by extra good copies.
    /// </summary>
    public float factorBueno;
    public float porcentajeExtraSpawn;

    /// <summary>
    /// Copied from the pipes in Start: how long ProcesaSecuencia waits after a one-item or a
    /// two-item pipe event. The single wait comes from pipe2 and the double wait from pipe1.
    /// </summary>
    float waitTimeSimple = 0;
    float waitTimeDouble = 0;
    public Ingrediente[] ingredientes1;
    public Animator pensamiento1;

    const string animCrece = "CrecePensamiento";
    const string animSale = "SalePensamiento";

    const string invokePlatillo = "IniciaPlatillo";
    const string invokeCheca = "ChecaPlatillo";
    const string invokeReinicio = "CreaPlatillo1";
    const string invokeComida = "CreaComida";

    /// <summary>
    /// Kept so StopFood can stop the running sequence.
    /// </summary>
    IEnumerator procesadorS;
    bool isRunning;

    public ParticulasPeleaManager vfxManager;

    public PizziAudio pizziAudio;
    // Use this for initialization
    void Awake ()
    {
        foodCounter = 0;
        foodObjects = new List<Food>();

		// Every child is expected to carry a Food; a child without one adds a null entry to the
		// pool.
		for(int i =0; i < transform.childCount; i++)
        {
            foodObjects.Add(transform.GetChild(i).gameObject.GetComponent<Food>());
        }

        eventos = new List<FoodGenEvent>();

        // Nine names in all. The good list is these minus the rat and the sock, and those two form
        // the starting bad list.
        ingredientesTotales = new List<NombreComida>();
        ingredientesTotales.Add(NombreComida.Calcetin);
        ingredientesTotales.Add(NombreComida.Queso);
        ingredientesTotales.Add(NombreComida.Rata);
        ingredientesTotales.Add(NombreComida.Tomate);
        ingredientesTotales.Add(NombreComida.Carne);
        ingredientesTotales.Add(NombreComida.Zanahoria);
        ingredientesTotales.Add(NombreComida.Pescado);
        ingredientesTotales.Add(NombreComida.Cebolla);
        ingredientesTotales.Add(NombreComida.Apio);

        ingredientesBuenos = new List<NombreComida>();
        ingredientesBuenos.Add(NombreComida.Queso);
        ingredientesBuenos.Add(NombreComida.Tomate);
        ingredientesBuenos.Add(NombreComida.Carne);
        ingredientesBuenos.Add(NombreComida.Zanahoria);
        ingredientesBuenos.Add(NombreComida.Pescado);
        ingredientesBuenos.Add(NombreComida.Cebolla);
        ingredientesBuenos.Add(NombreComida.Apio);

        ingredientesMalos = new List<NombreComida>();
        ingredientesMalos.Add(NombreComida.Rata);
        ingredientesMalos.Add(NombreComida.Calcetin);

        comidas = new List<NombreComida>();
        ingredientesPlatillo = new List<NombreComida>();
        ingredientesHoya = new List<NombreComida>();
    }

    /// <summary>
    /// Read in Start because the pipes compute these totals in their own Awake, which for scene
    /// objects runs before any Start.
    /// </summary>
    private void Start()
    {
        waitTimeSimple = pipe2.GetTotalWaitTimeS();
        waitTimeDouble = pipe1.GetTotalWaitTimeD();
    }

    /// <summary>
    /// Draws three different good names without replacement from a copy of the good list, so the
    /// shared list stays intact. It then starts cooking at once, with no thought bubble.
    /// </summary>
    public void CreaComida()
    {
        eventos.Clear(); ingredientesHoya.Clear(); ingredientesPlatillo.Clear();
        int rand;

        List<NombreComida> copiaBuenos = new List<NombreComida>();

        for (int i = 0; i < ingredientesBuenos.Count; i++)
        {
            copiaBuenos.Add(ingredientesBuenos[i]);
        }

        for (int i = 0; i < 3; i++)
        {
            rand = Random.Range(0, copiaBuenos.Count);
            ingredientesPlatillo.Add(copiaBuenos[rand]);
            copiaBuenos.RemoveAt(rand);
        }

        IniciaPlatillo();
    }

    /// <summary>
    /// Same draw as CreaComida, but first shows the three choices in the thought bubble and puts
    /// pizzi in the thinking state. IniciaPlatillo then runs by name through Invoke four seconds
    /// later. ingredientes1 is indexed into the three-name dish, so it may have at most three
    /// entries.
    /// </summary>
    public void CreaPlatillo1()
    {
        eventos.Clear(); ingredientesHoya.Clear(); ingredientesPlatillo.Clear();
        int rand;

        List<NombreComida> copiaBuenos = new List<NombreComida>();

        for (int i = 0; i < ingredientesBuenos.Count; i++)
        {
            copiaBuenos.Add(ingredientesBuenos[i]);
        }

        for (int i = 0; i < 3; i++)
        {
            rand = Random.Range(0, copiaBuenos.Count);
            ingredientesPlatillo.Add(copiaBuenos[rand]);
            copiaBuenos.RemoveAt(rand);
        }

        for (int i = 0; i < ingredientes1.Length; i++)
        {
            ingredientes1[i].SetupImagen(ingredientesPlatillo[i]);
        }

        pensamiento1.Play(animCrece);
        pizzicanatra.SetEstado(PizziEstados.Pensando);

        Invoke(invokePlatillo, 4);


    }

    /// <summary>
    /// Switches pizzi to cooking, builds this dish's sequence (which starts playing at once) and
    /// starts the combo.
    /// </summary>
    void IniciaPlatillo()
    {
        pizzicanatra.SetEstado(PizziEstados.Cocinando);
        PreparaIngredientes(ingredientesPlatillo);
        pizzicanatra.IniciaCombo();
    }

    /// <summary>
    /// Endless round: 25 good names drawn with repeats from the good list and 25 from the rat and
    /// the sock. They are shuffled, turned into events and start playing right away.
    /// </summary>
    public void PreparaComida()
    {
        pizzicanatra.SetEstado(PizziEstados.Cocinando);
        pizzicanatra.IniciaCombo();

        int total = 50, malos;
        int rand;
        malos = total / 2;

        comidas.Clear();
        eventos.Clear();
        // A recipe round leaves its spoilers in the bad list; endless mode's bad half is only the rat and the sock.
        ingredientesMalos.Clear(); ingredientesMalos.Add(NombreComida.Rata); ingredientesMalos.Add(NombreComida.Calcetin);

        for (int i = 0; i < total - malos; i++)
        {
            rand = Random.Range(0, ingredientesBuenos.Count);
            NombreComida comida = ingredientesBuenos[rand];
            comidas.Add(comida);
        }

        for (int i = 0; i < malos; i++)
        {
            rand = Random.Range(0, ingredientesMalos.Count);
            comidas.Add(ingredientesMalos[rand]);
        }

        // Shuffle in which each position swaps with a random position at or after itself.
        // Random.Range's upper bound is exclusive for ints, so index runs from i to Count-1.
        for (int i = 0; i < comidas.Count; i++)
        {
            NombreComida temp = comidas[i];
            int index = Random.Range(i, comidas.Count);
            comidas[i] = comidas[index];
            comidas[index] = temp;
        }

        ProcesaIngredientes();        
    }

    /// <summary>
    /// Linear scan of the pool. It returns null when every item is in use, and the pipe then skips
    /// that dispense.
    /// </summary>
    public Food GetFood()
    {
        for (int i  = 0; i < foodObjects.Count; i++)
        {
            if(foodObjects[i].GetEstado() == EstadoComida.Inactive)
            {
                return foodObjects[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Stops the sequence coroutine and cancels every pending Invoke on this component, including a
    /// queued IniciaPlatillo. Items already falling and pipe coroutines already running keep going.
    /// </summary>
    public void StopFood()
    {
        if(procesadorS != null)
            StopCoroutine(procesadorS);

        CancelInvoke();

        isRunning = false;
    }

    void GenerateFood()
    {
        int rand = Random.Range(0, 2);
        FoodPipe pipe;

        if (rand == 0)
        {
            pipe = pipe1;
        }
        else
        {
            pipe = pipe2;
        }
    }

    /// <summary>
    /// Plays each event, then waits the pipe's total time before the next one, so a pipe finishes
    /// before it is fed again. Left and Right send one item; LeftRight sends one item to each pipe
    /// at the same moment. Alternate staggers its two items by half a single wait, starting from a
    /// randomly chosen pipe. After the last event it starts an endless round, so sequences keep
    /// chaining.
    /// </summary>
    IEnumerator ProcesaSecuencia()
    {
        isRunning = true;

        for(int i = 0; i < eventos.Count; i++)
        {
            FoodGenEvent evento = eventos[i];
            pizziAudio.PipeRattle.Play();

            switch (evento.evento)
            {
                case PipeSource.Left:
                    pipe1.FoodSimple(evento.comida[0]);
                    yield return new WaitForSeconds(waitTimeSimple);
                    break;
                case PipeSource.Right:
                    pipe2.FoodSimple(evento.comida[0]);
                    yield return new WaitForSeconds(waitTimeSimple);
                    break;
                case PipeSource.LeftRight:
                    pipe1.FoodSimple(evento.comida[0]);
                    pipe2.FoodSimple(evento.comida[1]);
                    yield return new WaitForSeconds(waitTimeSimple);
                    break;
                case PipeSource.DoubleLeft:
                    pipe1.FoodDouble(evento.comida);
                    yield return new WaitForSeconds(waitTimeDouble);
                    break;
                case PipeSource.DoubleRight:
                    pipe2.FoodDouble(evento.comida);
                    yield return new WaitForSeconds(waitTimeDouble);
                    break;
                case PipeSource.DoubleLeftRight:
                    pipe1.FoodDouble(evento.comida);
                    // Removes the first name before pipe2 is fed, which changes the event's list
                    // in place.
                    evento.comida.RemoveAt(0);
                    pipe2.FoodDouble(evento.comida);
                    yield return new WaitForSeconds(waitTimeDouble);
                    break;
                case PipeSource.Alternate:
                    int rand = Random.Range(0, 2);

                    if(rand == 0)
                    {
                        pipe1.FoodSimple(evento.comida[0]);
                        yield return new WaitForSeconds(waitTimeSimple / 2);
                        pipe2.FoodSimple(evento.comida[1]);
                        yield return new WaitForSeconds(waitTimeSimple);
                    }
                    else
                    {
                        pipe2.FoodSimple(evento.comida[0]);
                        yield return new WaitForSeconds(waitTimeSimple/2);
                        pipe1.FoodSimple(evento.comida[1]);
                        yield return new WaitForSeconds(waitTimeSimple);
                    }
                    
                    break;
            }
        }

        PreparaComida();
    }

    /// <summary>
    /// Example with a 3-name dish, porcentajeExtraSpawn 4 and factorBueno 0.5: total = 12, buenos =
    /// 6, malos = 12 - 3 - 6 = 3. The round then has the 3 dish names, 6 repeats drawn from them
    /// and 3 bad names. Both casts truncate toward zero. If malos comes out negative, no bad names
    /// are added.
    /// </summary>
    void PreparaIngredientes(List<NombreComida> ingredientes)
    {
        int total = (int)(ingredientes.Count * porcentajeExtraSpawn);
        int buenos = (int)(total * factorBueno);
        int malos = total - ingredientes.Count - buenos;

        comidas.Clear();
        ingredientesMalos.Clear();

        int rand;

        for(int i = 0; i < ingredientes.Count; i++)
        {
            comidas.Add(ingredientes[i]);
        }

        for(int i = 0; i < buenos; i++)
        {
            rand = Random.Range(0, ingredientes.Count);
            NombreComida comida = ingredientes[rand];
            comidas.Add(comida);
        }

        // At this point comidas holds only dish names. The bad list is therefore every other
        // ingredient, good ones included, and a wrong vegetable counts as bad just like a rat.
        for (int i = 0; i < ingredientesTotales.Count; i ++)
        {
            if(!comidas.Contains(ingredientesTotales[i]))
            {
                ingredientesMalos.Add(ingredientesTotales[i]);
            }
        }

        for (int i = 0; i < malos; i++)
        {
            rand = Random.Range(0, ingredientesMalos.Count);
            comidas.Add(ingredientesMalos[rand]);
        }

        for (int i = 0; i < comidas.Count; i++)
        {
            NombreComida temp = comidas[i];
            int index = Random.Range(i, comidas.Count);
            comidas[i] = comidas[index];
            comidas[index] = temp;
        }

        ProcesaIngredientes();
    }

    /// <summary>
    /// Recursively takes one or two names from the end of the list and turns them into an event;
    /// once the list is empty it starts the coroutine. A single remaining name always becomes a
    /// simple event, because the two-name cases read index Count-2. A 50-name round nests at most
    /// 51 calls.
    /// </summary>
    void ProcesaIngredientes()
    {
        if(comidas.Count == 0)
        {
            procesadorS = ProcesaSecuencia();
            StartCoroutine(procesadorS);
        }
        else
        {
            int rand;
            if(comidas.Count == 1)
            {
                rand = 0;
            }
            else
            {
                rand = Random.Range(0, 3);
            }

            switch(rand)
            {
                case 0://seq simple
                    SeqSimple(comidas[comidas.Count - 1]);
                    comidas.RemoveAt(comidas.Count - 1);
                    break;
                case 1://seq double simple
                    SeqDoubleSimple(comidas[comidas.Count - 1], comidas[comidas.Count - 2]);
                    comidas.RemoveAt(comidas.Count - 1);
                    comidas.RemoveAt(comidas.Count - 1);
                    break;
                case 2://seq alternate
                    SeqAlternate(comidas[comidas.Count - 1], comidas[comidas.Count - 2]);
                    comidas.RemoveAt(comidas.Count - 1);
                    comidas.RemoveAt(comidas.Count - 1);
                    break;
            }

            ProcesaIngredientes();
        }
    }

    /// <summary>
    /// One name sent through a randomly chosen pipe.
    /// </summary>
    void SeqSimple(NombreComida comida)
    {
        FoodGenEvent nuevoEvento = new FoodGenEvent();
        nuevoEvento.comida = new List<NombreComida>();
        nuevoEvento.comida.Add(comida);
        int rand = Random.Range(0, 2);

        if (rand == 0)
        {
            nuevoEvento.evento = PipeSource.Left;

        }
        else
        {
            nuevoEvento.evento = PipeSource.Right;
        }

        eventos.Add(nuevoEvento);
    }

    /// <summary>
    /// Two names, one per pipe, staggered. ProcesaSecuencia picks which pipe goes first when the
    /// event plays.
    /// </summary>
    void SeqAlternate(NombreComida comida1, NombreComida comida2)
    {
        FoodGenEvent nuevoEvento = new FoodGenEvent();
        nuevoEvento.comida = new List<NombreComida>();
        nuevoEvento.comida.Add(comida1);
        nuevoEvento.comida.Add(comida2);
        nuevoEvento.evento = PipeSource.Alternate;

        eventos.Add(nuevoEvento);
    }


    /// <summary>
    /// Two names dropped from both pipes at the same moment.
    /// </summary>
    void SeqDoubleSimple(NombreComida comida1, NombreComida comida2)
    {
        FoodGenEvent nuevoEvento = new FoodGenEvent();
        nuevoEvento.comida = new List<NombreComida>();
        nuevoEvento.comida.Add(comida1);
        nuevoEvento.comida.Add(comida2);

        nuevoEvento.evento = PipeSource.LeftRight;

        eventos.Add(nuevoEvento);
    }

    /// <summary>
    /// A name in the current bad list calls RecetaMal. A good name counts only while pizzi is
    /// cooking. Every fifth count resets the counter, starts smelling and lights the fire effect.
    /// </summary>
    public void Place(NombreComida nombre)
    {
        if(!ingredientesMalos.Contains(nombre))
        {
            if(pizzicanatra.GetEstado() == PizziEstados.Cocinando)
            {
                foodCounter++;

                if (foodCounter >= 5)
                {
                    foodCounter = 0;
                    pizzicanatra.EmpiezaOler();
                    pizzicanatra.SetEstado(PizziEstados.Oliendo);
                    vfxManager.ActivaFuego();
                }
            }            
        }
        else
        {
            pizzicanatra.RecetaMal();
        }
    }

    /// <summary>
    /// Both branches move pizzi to smelling and stop the food. Only when the pot count equals the
    /// dish size does it also call EmpiezaOler and start the fire effect.
    /// </summary>
    void ChecaPlatillo()
    {
        isRunning = false;

        if (ingredientesHoya.Count == ingredientesPlatillo.Count)
        {
            pizzicanatra.EmpiezaOler();
            pizzicanatra.SetEstado(PizziEstados.Oliendo);

            vfxManager.ActivaFuego();
            StopFood();
        }
        else
        {
            pizzicanatra.SetEstado(PizziEstados.Oliendo);
            StopFood();
            
        }
    }
}
