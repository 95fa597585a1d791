/*
 * Groups the shared enums and string constants that other scripts use as GlobalValues.X; the class
 * holds no state and its constructor does nothing. InputManager keeps a Gamestate and raises
 * PlayerInputs values, and the intro scripts pass Musica values to MusicManager and ScenesNames
 * values to LoadingManager.Load.
 */
using UnityEngine;

public class GlobalValues {

	public GlobalValues()
	{

	}

    /// <summary>
    /// Enum members take integers in declaration order, and Unity stores serialized enum fields by
    /// that integer. Inserting or reordering members in any enum here changes what saved scenes and
    /// prefabs point to.
    /// </summary>
    public enum Dialog_BoxType
    {
        Selection,
        Normal,
        Angry,
        Thinking
    }

    public enum DoorState
    {
        Open,
        Close,
        Locked,
        Unlocked,
        PassLock,
        StayUnlocked,
        Gyro
    }

    public enum Eje
    {
        XFromTop,
        ZFromTop,
        XPos,
        XNeg,
        ZPos,
        ZNeg,
        Radial
    }

    public enum Frecuencia
    {
        Constante,
        Intermitente
    }

    /// <summary>
    /// InputManager holds one of these, set in the Inspector or through ModificarGameState, and
    /// hands it to PCInput every frame.
    /// </summary>
    public enum Gamestate
    {
        Explorando,
        Peleando,
        OtraCosa,
        Password
    }

    /// <summary>
    /// Each constant's value is the same text as its own name, so renaming a constant does not
    /// change the string it yields.
    /// </summary>
    public struct InputPrefs
    {
        public const string leftJab = "leftJab";
        public const string rightJab = "rightJab";
        public const string up = "up";
        public const string left = "left";
        public const string down = "down";
        public const string right = "right";
    }

    public enum InteractiveType
    {
        Door,
        Documents,
        Notes,
        SpecialDocuments,
        Objects,
        Keys,
        Npcs
    }

    public enum ItemName
    {
        Token,
        CardKey
    }

    public enum Musica
    {
        Menu,
        Pelea,
        Intro2,
        Lobby,
        Pizzi,
        PatoMystery,
        FaithIntro
    }

    public enum PlayerDetection
    {
        SpotCollider,
        Linecast
    }

    /// <summary>
    /// Carried as the argument of InputManager.OnInput through SendEvent.
    /// </summary>
    public enum PlayerInputs
    {
        BotonGolpeIzquierdo,
        BotonGolpeDerecho,
        BotonMenu,
        BotonSeleccionar,
        BotonMovimientoIzquierda,
        BotonMovimientoDerecha,
        BotonMovimientoAdelante,
        BotonMovimientoAtras,
        CombinacionAdelanteGolpeDerecho,
        CombinacionAdelanteGolpeIzquierdo,
        StrafeLeft,
        StrafeRight,
        HardExit,
        Ninguno
    }

    public enum ScenesNames
    {
        None,
        SplashScreen,
        VelvoNia,
        Menu,
        LockerTutorial,
        Intro1,
        Intro2,
        Denscity_Floor1,
        PeleaTutorial,
        PeleaPizzicanatra,
        Loading,
        Creditos,
        MinijuegoRompibles,
        FaithThanks,
        Denscity_Floor1Base,
        Denscity_Floor1Restaurante,
        Denscity_Floor1DangerRoom
    }

    public enum StepType
    {
        earlierX,
        earlierZ,
        latterX,
        latterZ
    }

    public enum Swing
    {
        Medio,
        Columpio,
        Cruz,
    }

    public enum TypeOfControllerScheme
    {
        Keyboard,
        Controller
    }

    public enum TypeOfDamage
    {
        Low,
        High
    }

    public enum TypeOfDocument
    {
        Hoja,
        Nota
    }

    public enum TypeOfInteractive
    {
        Document,
        Npcs,
        Breakables
    }

}
