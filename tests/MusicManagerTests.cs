/*
 * Checks MusicManager's crossfades through its private musicaActual AudioSource. A crossfade to
 * another track fades the old source while the new one takes over. A request for the track already
 * playing, or for the one already fading in, starts nothing new.
 */
using UnityEngine;
using Xunit;
using Musica = GlobalValues.Musica;

public class MusicManagerTests
{
    static MusicManager Boot()
    {
        Player.Reset();
        Host.Managers();
        Player.Frame();
        return MusicManager.Instance;
    }

    static AudioSource Actual(MusicManager mm) { return (AudioSource)mm.Get("musicaActual"); }

    [Fact]
    public void CrossfadeHandsTheMusicOverToTheNextTrack()
    {
        MusicManager mm = Boot();
        mm.PlayMusic(Musica.Menu);
        mm.MusicVolume(0.3f);
        // The menu source is kept so the test can check it after musicaActual moves to the new
        // track.
        AudioSource menu = Actual(mm);
        Player.Run(1f);
        mm.CrossAudioPlayMusic(Musica.Lobby);
        Player.Run(0.5f);
        // Half a second in, the old track is still playing and fading down.
        Assert.True(mm.isCrossFading);
        Assert.True(menu.isPlaying && menu.volume < 1);

        Player.Run(1.5f);
        Assert.False(mm.isCrossFading);
        AudioSource lobby = Actual(mm);
        Assert.Equal("Lobby", lobby.clip.name);
        Assert.True(lobby.isPlaying);
        // Once the crossfade ends, the new source is at volume 1 and the old one has stopped.
        Assert.Equal(1f, lobby.volume);
        Assert.False(menu.isPlaying);
    }

    [Fact]
    public void ACrossfadeToTheTrackPlayingOrFadingInChangesNothing()
    {
        MusicManager mm = Boot();
        mm.PlayMusic(Musica.Menu);
        mm.CrossAudioPlayMusic(Musica.Menu);
        Assert.False(mm.isCrossFading);
        // Asking for the track already playing starts no fade and leaves the volume at 1.
        Assert.Equal(1f, Actual(mm).volume);

        mm.CrossAudioPlayMusic(Musica.Lobby);
        Player.Run(1f);
        AudioSource menu = Actual(mm);
        float menuVolume = menu.volume;
        mm.CrossAudioPlayMusic(Musica.Lobby); // Intro2Manager: the skip key, then its own timer
        Player.Frame();
        // The repeated request does not restart the fade: the menu volume keeps falling from where
        // it was.
        Assert.True(menu.volume < menuVolume);
        Player.Run(1f);
        Assert.Equal("Lobby", Actual(mm).clip.name);
    }
}
