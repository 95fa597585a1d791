using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small scripts that only set engine state, each on an object as its scene holds it.</summary>
public class EngineScriptsTests
{
    static T Make<T>(string name, System.Action<GameObject, T> set) where T : Component
    {
        GameObject go = Host.Make(name);
        T c = go.AddComponent<T>();
        set(go, c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void SphereMirrorFlipsItsMeshUVs()
    {
        Player.Reset();
        var mesh = new Mesh { uv = new[] { new Vector2(0.25f, 0.5f), new Vector2(1, 0) } };
        MeshFilter[] spheres = new[] { "Sphere A", "Sphere B" }.Select(name => Make<SphereMirror>(name, (go, s) => go.AddComponent<MeshFilter>().mesh = mesh).GetComponent<MeshFilter>()).ToArray();
        Player.Frame();
        foreach (MeshFilter sphere in spheres) Assert.Equal(new[] { new Vector2(0.75f, 0.5f), new Vector2(0, 0) }, sphere.mesh.uv);
    }

    [Fact]
    public void TheOtherSmallScriptsRunOnce()
    {
        Player.Reset();
        MeshRenderer quad = Make<SortingLayerExposer>("Quad", (go, s) => { go.AddComponent<MeshRenderer>(); s.SortingLayerName = "Foreground"; s.SortingOrder = 3; }).GetComponent<MeshRenderer>();
        Camera cam = Make<EnableCameraDepthInForward>("Camera", (go, e) => go.AddComponent<Camera>()).GetComponent<Camera>();
        ParticleSystem blood = Make<particle_bloodSplatter>("Blood", (go, p) => go.AddComponent<ParticleSystem>()).GetComponent<ParticleSystem>();
        Sprite[] caras = Enumerable.Range(0, 12).Select(i => new Sprite()).ToArray();
        SpriteRenderer face = Make<FaceNPC>("Face", (go, f) => { go.AddComponent<SpriteRenderer>(); f.caras = caras; f.tipoPersona = 2; }).GetComponent<SpriteRenderer>();
        Text debug = Host.Add<Text>("Debug");
        JoystickCheck check = Make<JoystickCheck>("JoystickCheck", (go, j) => j.debugText = debug);
        GameObject tilesGo = Host.Make("Tiles");
        tilesGo.SetActive(true);
        Transform tiles = tilesGo.transform;
        MeshRenderer tile = Host.Add<MeshRenderer>("Tile", tiles);
        var lightsOn = new Material();
        Make<InteractiveRoom>("Room", (go, r) => { r.floorTiles = tiles; r.floor_lightsOn = lightsOn; });
        TexturePacker packer = Make<TexturePacker>("Atlas", (go, p) => p.atlasTextures = new[] { new Texture2D(64, 32), new Texture2D(32, 32) });
        Input.SetJoystickNames("Controller (XBOX 360 For Windows)");

        Player.Run(8f);
        InteractiveRoom.Instance.LightsOn();
        Assert.Equal(("Foreground", 3), (quad.sortingLayerName, quad.sortingOrder));
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        Assert.InRange(blood.textureSheetAnimation.cycleCount, 1, 4);
        Assert.Contains(face.sprite, new[] { caras[8], caras[9], caras[11] });
        Assert.True(check.CheckForJoystick(JoystickCheck.Joystick.Xbox360));
        Input.SetJoystickNames("", "Controller (XBOX 360 For Windows)");
        Assert.True(check.CheckForJoystick(JoystickCheck.Joystick.Xbox360));
        Assert.Same(lightsOn, tile.material);
        Assert.Equal(2, packer.rects.Length);
        Assert.Equal(64f, packer.rects[0].width * packer.atlas.width, 1);
    }
}
