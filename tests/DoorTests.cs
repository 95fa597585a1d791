using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoorTests
{
    /// <summary>The keypad canvas, inactive, with PasswordSystem on its child 0.</summary>
    static GameObject Keypad(out PasswordSystem pass)
    {
        GameObject canvas = Host.Make("PasswordCanvas");
        GameObject keypad = Host.Make("keypad", canvas.transform);
        pass = keypad.AddComponent<PasswordSystem>();
        Image[] images(int n) => Enumerable.Range(0, n).Select(i => keypad.AddComponent<Image>()).ToArray();
        Sprite[] sprites(int n) => Enumerable.Range(0, n).Select(i => new Sprite()).ToArray();
        pass.UIbuttons = images(6);
        pass.UIDisplay = images(4);
        pass.codeButtons = sprites(6);
        pass.codeButtonsPress = sprites(6);
        pass.displayCode = sprites(6);
        pass.ok = keypad.AddComponent<Image>();
        pass.error = keypad.AddComponent<Image>();
        pass.notificacion = new Sprite();
        pass.notificacionNormal = new Sprite();
        keypad.SetActive(true);
        return canvas;
    }

    static void Enter(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) { Host.Tap(key); Player.Run(0.15f); }
    }

    [Fact]
    public void TheRightCodeUnlocksThePassLockDoorAfterAWrongTryAndTheNextPunchOpensIt()
    {
        TestFloor.Scene();
        Patobox3DController pato = TestFloor.Pato(Vector3.zero);
        GameObject canvas = Keypad(out PasswordSystem pass);
        InteractiveDoor door = TestFloor.Door(GlobalValues.DoorState.PassLock, new Vector3(0, 0, 6));
        door.Set("passWordCanvas", canvas).passwordCodes = new[] { 1, 2, 3, 4 };
        TestFloor.Run(1.2f);

        Host.Tap(KeyCode.Z);
        Assert.True(canvas.activeSelf);
        Assert.False(pato.enabled);
        Enter(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow);
        Assert.Same(pass.notificacion, pass.error.sprite);
        TestFloor.Run(1f);
        Assert.False(canvas.activeSelf);
        Assert.True(pato.enabled);
        Assert.Equal(GlobalValues.DoorState.PassLock, door.state);

        TestFloor.Run(0.2f);
        Host.Tap(KeyCode.Z);
        Enter(KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.DownArrow);
        Assert.Same(pass.notificacion, pass.ok.sprite);
        TestFloor.Run(1f);
        Assert.False(canvas.activeSelf);
        Assert.Equal(GlobalValues.DoorState.Unlocked, door.state);
        Assert.Equal(GlobalValues.Gamestate.Explorando, InputManager.Instance.GetGameState());

        TestFloor.Run(0.2f);
        Host.Tap(KeyCode.Z);
        Assert.Equal(GlobalValues.DoorState.StayUnlocked, door.state);
        Assert.True(door.GetComponent<Animator>().GetBool("OpenDoor"));
        Assert.False(door.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void APassLockDoorWithoutItsCanvasFindsTheKeypad()
    {
        TestFloor.Scene();
        Patobox3DController pato = TestFloor.Pato(Vector3.zero);
        GameObject canvas = Keypad(out PasswordSystem pass);
        TestFloor.Door(GlobalValues.DoorState.PassLock, new Vector3(0, 0, 6)).passwordCodes = new[] { 1, 2, 3, 4 };
        TestFloor.Run(1.2f);
        Host.Tap(KeyCode.Z);
        Assert.True(canvas.activeSelf && pass.enabled);
        Assert.False(pato.enabled);
    }

    [Fact]
    public void CloseOpensAndOpenClosesOnlyFromTheirRestState()
    {
        TestFloor.Scene();
        InteractiveDoor door = TestFloor.Door(GlobalValues.DoorState.Close, Vector3.zero);
        Animator anim = door.GetComponent<Animator>(), brother = Host.Add<Animator>("brother door");
        door.Set("brotherDoor", brother);
        Patobox3DController pato = Host.Make("Patobox").AddComponent<Patobox3DController>();
        Player.Run(1.1f);

        anim.Play("DoorOpen");
        door.PlayInteractive(pato);
        Assert.Equal(GlobalValues.DoorState.Close, door.state);
        Assert.False(anim.GetBool("OpenDoor"));
        anim.Play("DoorStill");
        door.PlayInteractive(pato);
        Assert.Equal(GlobalValues.DoorState.Open, door.state);
        Assert.True(anim.GetBool("OpenDoor") && brother.GetBool("OpenDoor"));

        door.PlayInteractive(pato);
        Assert.Equal(GlobalValues.DoorState.Open, door.state);
        Assert.False(anim.GetBool("CloseDoor"));
        anim.Play("DoorOpen");
        door.PlayInteractive(pato);
        Assert.Equal(GlobalValues.DoorState.Close, door.state);
        Assert.True(anim.GetBool("CloseDoor"));
    }

    [Fact]
    public void ALockedDoorStopsThePlayerWithoutTheCardKeyAndLetsHimThroughWithIt()
    {
        TestFloor.Scene();
        TestFloor.Ground(0);
        InteractiveDoor door = TestFloor.Door(GlobalValues.DoorState.Locked, new Vector3(0, 0, 6));
        GameObject cardKeyNeeded = Host.Make("card key needed");
        door.Set("cardKeyNeeded", cardKeyNeeded);
        Patobox3DController pato = TestFloor.Pato(Vector3.zero);
        TestFloor.Run(1.2f);

        Input.Press(KeyCode.UpArrow);
        TestFloor.Run(1.5f);
        Input.Release(KeyCode.UpArrow);
        Assert.InRange(pato.transform.position.z, 4.4f, 4.5f);
        Host.Tap(KeyCode.Z);
        Assert.True(cardKeyNeeded.activeSelf);
        Assert.Equal(GlobalValues.DoorState.Locked, door.state);
        Assert.False(door.GetComponent<Animator>().GetBool("OpenDoor"));

        pato.haveCardKey = true;
        TestFloor.Run(0.5f);
        Host.Tap(KeyCode.Z);
        Assert.Equal(GlobalValues.DoorState.StayUnlocked, door.state);
        Assert.True(door.GetComponent<Animator>().GetBool("OpenDoor"));
        Input.Press(KeyCode.UpArrow);
        TestFloor.Run(1.5f);
        Input.Release(KeyCode.UpArrow);
        Assert.True(pato.transform.position.z > 8);
    }
}
