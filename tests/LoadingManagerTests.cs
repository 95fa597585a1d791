/*
 * Checks LoadingManager's three load types. Boot loads the first scene, and the sceneLoaded
 * handler records each scene entered and gives it one object, so a destroyed scene shows up as
 * that object comparing equal to null. When the Loading scene enters, the handler also builds its
 * LoadingSceneReferences. Fade and Comic change scene while isLoading stays true until the fade
 * ends; LocalFade covers and clears the screen without changing scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Names = GlobalValues.ScenesNames;

public class LoadingManagerTests
{
    /// <summary>
    /// Every scene name entered, in order; the tests compare the whole sequence.
    /// </summary>
    readonly List<string> entered = new List<string>();
    /// <summary>
    /// Unity's overloaded == makes a destroyed object equal null, which is how the tests detect
    /// that a scene was unloaded.
    /// </summary>
    readonly Dictionary<string, GameObject> objs = new Dictionary<string, GameObject>();
    LoadingSceneReferences refs;
    /// <summary>
    /// Two separate panel sets, so Panels can tell which destination the comic is showing.
    /// </summary>
    VinetasData floor1, pizzi;

    /// <summary>The managers, then the first scene; every scene holds one object, Loading its references.</summary>
    LoadingManager Boot(Names first)
    {
        Player.Reset();
        Host.Managers();
        floor1 = Vinetas();
        pizzi = Vinetas();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            entered.Add(scene.name);
            objs[scene.name] = new GameObject(scene.name + "Object");
            // The references are rebuilt each time the Loading scene is entered, so refs always
            // points at the current one.
            if (scene.name == "Loading") refs = LoadingScene();
        };
        SceneManager.LoadScene(first.ToString());
        Player.Frame();
        return LoadingManager.Instance;
    }

    static VinetasData Vinetas()
    {
        var v = ScriptableObject.CreateInstance<VinetasData>();
        // Each new Sprite is a distinct instance, so the asserts compare panels by reference.
        v.vinetaA = new Sprite(); v.vinetaB = new Sprite(); v.vinetaD = new Sprite();
        return v;
    }

    LoadingSceneReferences LoadingScene()
    {
        GameObject go = Host.Make("LoadingReferences");
        var r = go.AddComponent<LoadingSceneReferences>();
        r.vinetaFloor1 = floor1;
        r.vinetaPizzi = pizzi;
        // Set fills each private renderer field by name with a child SpriteRenderer.
        foreach (string f in new[] { "vinetaA", "vinetaB", "vinetaD" }) r.Set(f, Host.Add<SpriteRenderer>(f, go.transform));
        go.SetActive(true);
        // Called by hand as the comic clip's first event.
        r.StartAnimating(); // the comic clip's first event
        return r;
    }

    /// <summary>
    /// The sprites shown by the three panel renderers, in the order A, B, D.
    /// </summary>
    Sprite[] Panels() { return new[] { "vinetaA", "vinetaB", "vinetaD" }.Select(f => ((SpriteRenderer)refs.Get(f)).sprite).ToArray(); }

    [Fact]
    public void FadeLoadChangesSceneWhileIsLoadingStaysTrue()
    {
        LoadingManager lm = Boot(Names.Intro1);
        lm.Load(Names.Menu, LoadingManager.LoadingType.Fade);
        // Runs up to 600 frames until the Menu object exists, checking on every frame that
        // isLoading stays true.
        for (int i = 0; i < 600 && !objs.ContainsKey("Menu"); i++)
        {
            Assert.True(lm.isLoading);
            // The second request leaves no trace: the entered list ends with Menu, not Creditos.
            if (i == 5) lm.Load(Names.Creditos, LoadingManager.LoadingType.Comic); // the intro's own timer after a skip: ignored
            Player.Frame();
        }
        Assert.True(objs["Intro1"] == null);
        Assert.True(lm.isLoading);
        // One more second lets the fade out finish, after which isLoading turns false.
        Player.Run(1f);
        Assert.False(lm.isLoading);
        Assert.Equal(new[] { "Intro1", "Menu" }, entered);
        Assert.True(objs["Menu"] != null);
    }

    [Fact]
    public void ComicGoesThroughTheLoadingSceneWithThePanelsOfTheSceneLeft()
    {
        LoadingManager lm = Boot(Names.Intro2);
        lm.Load(Names.Denscity_Floor1Base, LoadingManager.LoadingType.Comic);
        Player.Run(3f);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True(lm.isLoading);
        // The comic stays in the Loading scene showing the floor panels until EndAnimating is
        // called.
        Assert.Equal(new[] { floor1.vinetaA, floor1.vinetaB, floor1.vinetaD }, Panels());

        // Ending the comic lets the load continue to the destination and unload the Loading scene.
        refs.EndAnimating();
        Player.Run(1.5f);
        Assert.Equal(new[] { "Intro2", "Loading", "Denscity_Floor1Base" }, entered);
        Assert.True(objs["Loading"] == null);
        Assert.False(lm.isLoading);

        // The Pizzicanatra fight is entered from the floor (InteractiveNpc_Pizzi.cs:76).
        lm.Load(Names.PeleaPizzicanatra, LoadingManager.LoadingType.Comic);
        Player.Run(2f);
        Assert.Equal(new[] { pizzi.vinetaA, pizzi.vinetaB, pizzi.vinetaD }, Panels());
    }

    [Fact]
    public void LocalFadeCoversBeforeItClearsAndChangesNoScene()
    {
        LoadingManager lm = Boot(Names.Denscity_Floor1Base);
        lm.Load(LoadingManager.LoadingType.LocalFade);
        Assert.True(lm.isLoading && lm.isAnimating);
        // isAnimating ends when the cover is done, but isLoading holds until the clear finishes a
        // second later.
        for (int i = 0; i < 600 && lm.isAnimating; i++) Player.Frame();
        Assert.True(lm.isLoading);
        Player.Run(1f);
        Assert.False(lm.isLoading);
        Assert.Equal(new[] { "Denscity_Floor1Base" }, entered);
    }
}
