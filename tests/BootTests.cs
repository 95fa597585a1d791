/*
 * Boots the game from a reset player and checks the intro's music, the hidden cursor, the order of
 * loaded scenes and the faded black backdrop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void TheIntroPlaysFromSplashScreenToTheMenuWithTheMenuTrack()
    {
        Player.Reset();
        // Player.Reset leaves Cursor alone, so this gives the later false check something to
        // disprove.
        Cursor.visible = true;
        var scenes = new List<string>();
        // Subscribed after Player.Reset, because that call drops every sceneLoaded handler.
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
        Scenes.Boot();
        Player.Run(1.5f);
        var music = (AudioSource)MusicManager.Instance.Get("musicaActual");
        Assert.True(music.isPlaying && music.clip.name == "Menu");
        Assert.False(Cursor.visible);

        Player.Run(9);
        Assert.Equal(new[] { "SplashScreen", "VelvoNia", "Menu" }, scenes);
        Image fondo = Object.FindObjectsOfType<IntroManager>()[0].fondoNegro;
        Assert.Equal(0f, fondo.color.a);
    }
}
