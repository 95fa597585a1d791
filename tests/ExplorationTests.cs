using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>What the Denscity_Floor1Base scene holds for these tests, and the host's trigger calls.</summary>
static class TestFloor
{
    static readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();

    /// <summary>Managers, the pause screen and the tagged interaction icon (inactive).</summary>
    public static void Scene()
    {
        Player.Reset();
        inside.Clear();
        Host.Managers();
        GameObject pause = Host.Make("PausaManager");
        pause.AddComponent<PausaManager>().guantesAnimator = pause.AddComponent<Animator>();
        pause.SetActive(true);
        GameObject icon = Host.Make("InteractionIcon");
        icon.tag = "InteractionIcon";
        icon.AddComponent<InteractionIcon>().Set("icon", icon.AddComponent<Image>()).Set("iconsSprites", new[] { new Sprite(), new Sprite(), new Sprite() });
    }

    public static Patobox3DController Pato(Vector3 at, float yaw = 0)
    {
        GameObject go = Host.Make("Patobox");
        go.tag = "Patobox";
        go.transform.position = at;
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
        go.AddComponent<CharacterController>();
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        Patobox3DController pato = go.AddComponent<Patobox3DController>();
        pato.Set("bobEffecAnimator", Host.Add<Animator>("bob")).Set("min", 1f).Set("max", 4f).Set("rotationSpeed", 90f)
            .Set("capsuleCastLayer", (LayerMask)(1 << LayerMask.NameToLayer("Interactive")));
        pato.fadeToBlack = Host.Add<Animator>("fadeToBlack");
        go.SetActive(true);
        return pato;
    }

    public static InteractiveDoor Door(GlobalValues.DoorState state, Vector3 at)
    {
        GameObject go = Host.Make("door");
        go.layer = LayerMask.NameToLayer("Interactive");
        go.transform.position = at;
        go.AddComponent<Animator>().Play("DoorStill");
        go.AddComponent<AudioSource>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 5, 0);
        box.size = new Vector3(2, 10, 2);
        InteractiveDoor door = go.AddComponent<InteractiveDoor>();
        door.state = state;
        door.Set("UI_interactionIcon", Resources.FindObjectsOfTypeAll<InteractionIcon>()[0]);
        go.SetActive(true);
        return door;
    }

    public static void Ground(float y)
    {
        GameObject floor = Host.Make("floor");
        floor.transform.position = new Vector3(0, y, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        floor.SetActive(true);
    }

    /// <summary>An inactive trigger box; add its components, then activate it.</summary>
    public static BoxCollider Box(string name, string tag, Vector3 at, Vector3 size)
    {
        GameObject go = Host.Make(name);
        go.tag = tag;
        go.transform.position = at;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return box;
    }

    /// <summary>A light with its spot as child 0, the spot starting below the floor until the light places it.</summary>
    public static Transform Searchlight(Transform parent, Vector3 at, GlobalValues.Eje eje, float radius = 0)
    {
        GameObject go = Host.Make("searchlight", parent);
        go.transform.position = at;
        go.AddComponent<Light>();
        Searchlight light = go.AddComponent<Searchlight>();
        light.eje = eje;
        light.radius = radius;
        GameObject spot = Host.Make("spot", go.transform);
        spot.tag = "searchlightCollider";
        spot.transform.localPosition = new Vector3(0, -50, 0);
        spot.AddComponent<CapsuleCollider>();
        spot.AddComponent<BoxCollider>().isTrigger = true;
        spot.AddComponent<SearchlightCollider>();
        spot.SetActive(true);
        go.SetActive(true);
        return spot.transform;
    }

    /// <summary>Frames, the host calling OnTriggerEnter/Exit on both sides when the player's position enters or leaves a trigger box.</summary>
    public static void Run(float seconds, Func<bool> until = null)
    {
        float end = Time.time + seconds - 0.0001f;
        while (Time.time < end && (until == null || !until()))
        {
            Player.Frame();
            GameObject pato = GameObject.FindGameObjectWithTag("Patobox");
            if (pato == null) continue;
            foreach (BoxCollider box in UnityEngine.Object.FindObjectsOfType<BoxCollider>())
            {
                bool now = box.isTrigger && box.enabled && Inside(pato.transform.position, box);
                if (now == inside.Contains(box)) continue;
                if (now) inside.Add(box); else inside.Remove(box);
                Send(pato, now ? "OnTriggerEnter" : "OnTriggerExit", box);
                Send(box.gameObject, now ? "OnTriggerEnter" : "OnTriggerExit", pato.GetComponent<CharacterController>());
            }
        }
    }

    static bool Inside(Vector3 p, BoxCollider box)
    {
        Vector3 s = box.size;
        for (Transform t = box.transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
        Vector3 d = p - box.transform.position - box.center;
        return Mathf.Abs(d.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(d.y) <= Mathf.Abs(s.y) / 2 && Mathf.Abs(d.z) <= Mathf.Abs(s.z) / 2;
    }

    static void Send(GameObject go, string message, Collider other)
    {
        foreach (Component c in ((List<Component>)go.Get("components")).ToArray())
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, new object[] { other });
    }
}

public class ExplorationTests
{
    [Fact]
    public void WalkingUpFindsTheDoorAPunchOpensItAndLeavingTheChunkLoadsThenUnloadsIt()
    {
        TestFloor.Scene();
        GameObject chunkRoom = null;
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Denscity_Floor1DangerRoom") (chunkRoom = Host.Make("chunk room")).SetActive(true); };
        TestFloor.Ground(0);
        BoxCollider chunk = TestFloor.Box("chunk", "Untagged", Vector3.zero, new Vector3(2, 4, 4));
        chunk.gameObject.AddComponent<ChunkToLoad>().Set("chunkToLoad", GlobalValues.ScenesNames.Denscity_Floor1DangerRoom).Set("load", true);
        chunk.gameObject.SetActive(true);
        InteractiveDoor door = TestFloor.Door(GlobalValues.DoorState.Close, new Vector3(14, 0, 0));
        GameObject icon = Resources.FindObjectsOfTypeAll<InteractionIcon>()[0].gameObject;
        Patobox3DController pato = TestFloor.Pato(Vector3.zero, 90);

        Input.Press(KeyCode.UpArrow);
        TestFloor.Run(4f, () => icon.activeSelf);
        Input.Release(KeyCode.UpArrow);
        Assert.True(icon.activeSelf);
        Assert.InRange(pato.transform.position.x, 5f, 6f);
        Assert.Equal(0f, pato.transform.position.z, 3);
        Assert.True(chunkRoom != null);
        Assert.False(LoadingManager.Instance.isLoading);

        Host.Tap(KeyCode.Z);
        Assert.True(pato.myAnim.GetBool("punchLeft"));
        Assert.Equal(GlobalValues.DoorState.Open, door.state);
        Assert.True(door.GetComponent<Animator>().GetBool("OpenDoor"));

        Input.Press(KeyCode.DownArrow);
        TestFloor.Run(4f, () => chunkRoom == null);
        Input.Release(KeyCode.DownArrow);
        Assert.True(chunkRoom == null && door != null);
        Assert.False(icon.activeSelf);
    }

    [Fact]
    public void CaughtByASearchlightSpotThePlayerFadesBackToTheLastCheckpoint()
    {
        TestFloor.Scene();
        TestFloor.Ground(0);
        GameObject lights = Host.Make("searchlights");
        TestFloor.Searchlight(lights.transform, new Vector3(0, 10, 12), GlobalValues.Eje.XFromTop);
        BoxCollider first = TestFloor.Box("checkpoint A", "checkpoint", new Vector3(0, 0, 2), new Vector3(4, 4, 2));
        SearchlightTrigger lightsOn = first.gameObject.AddComponent<SearchlightTrigger>();
        lightsOn.searchlightsParent = lights;
        lightsOn.onOrOff = true;
        first.gameObject.SetActive(true);
        TestFloor.Box("checkpoint B", "checkpoint", new Vector3(0, 0, 6), new Vector3(4, 4, 2)).gameObject.SetActive(true);
        Patobox3DController pato = TestFloor.Pato(Vector3.zero);

        Input.Press(KeyCode.UpArrow);
        TestFloor.Run(6f, () => pato.fadeToBlack.GetBool("fadeTo"));
        Input.Release(KeyCode.UpArrow);
        Assert.True(lights.activeSelf);
        Assert.True(pato.transform.position.z > 10);

        TestFloor.Run(1.6f);
        Assert.True(pato.fadeToBlack.GetBool("fadeFrom"));
        Assert.Equal(new Vector3(0, 0, 6), pato.transform.position);
    }

    [Fact]
    public void TheSpotLiesOnTheFloorBelowAFromTopLightAndRadiusAlongZForXPos()
    {
        Player.Reset();
        TestFloor.Ground(-1);
        Transform below = TestFloor.Searchlight(null, new Vector3(3, 10, 4), GlobalValues.Eje.XFromTop);
        Transform along = TestFloor.Searchlight(null, new Vector3(-5, 8, 0), GlobalValues.Eje.XPos, 6);
        Player.Run(1.6f);
        Assert.Equal(new Vector3(3, -1, 4), below.position);
        Assert.Equal(new Vector3(-5, 8, 6), along.position);
    }

    [Fact]
    public void AWallBetweenPlayerAndCameraPullsTheCameraIn()
    {
        Player.Reset();
        GameObject target = Host.Make("Patobox");
        GameObject place = Host.Make("camera position");
        place.transform.position = new Vector3(0, 0, -10);
        GameObject camera = Host.Make("camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraRaycast follow = camera.AddComponent<CameraRaycast>();
        follow.targetToFollow = target;
        follow.realCameraPosition = place;
        follow.wallColliders = 1 << LayerMask.NameToLayer("Wall");
        GameObject wall = Host.Make("wall");
        wall.layer = LayerMask.NameToLayer("Wall");
        wall.transform.position = new Vector3(0, 0, -5);
        wall.AddComponent<BoxCollider>().size = new Vector3(20, 20, 0.5f);
        foreach (GameObject go in new[] { target, place, camera, wall }) go.SetActive(true);

        Player.Run(1f);
        Assert.Equal(-4.75f, camera.transform.localPosition.z, 2);
        wall.GetComponent<BoxCollider>().enabled = false;
        Player.Run(1f);
        Assert.Equal(-10f, camera.transform.localPosition.z, 2);

        // A post just beside the near plane (60 degrees, 16:9: corners at x = 0.31) leaves the camera out.
        GameObject post = Host.Make("post");
        post.layer = LayerMask.NameToLayer("Wall");
        post.transform.position = new Vector3(0.75f, 0, -9);
        post.AddComponent<BoxCollider>().size = new Vector3(0.5f, 20, 0.5f);
        post.SetActive(true);
        Player.Run(1f);
        Assert.Equal(-10f, camera.transform.localPosition.z, 2);
    }
}
