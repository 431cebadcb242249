/*
 * Drives SoundManager and SoundEvent through one sequence: play clips by id, map volumes to mixer
 * decibels, mute SE while time scale is 0, and silence the listener from SceneLoadStart until a
 * single-mode scene load ends.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundTests : HostTest
{
    // Sounds by id, the mixer's volume mapping, the mute at time scale 0 and the scene-load silence.
    [Fact]
    public void SoundsPlayByIdAndVolumesFollowSettingsPauseAndSceneLoads()
    {
        AudioSource source = MenuHost.Sound(out AudioMixer mixer, out AudioClip[] clips);
        // Keeping the manager across loads lets it restore the volume once City replaces the
        // scene.
        Object.DontDestroyOnLoad(SoundManager.Instance.gameObject);
        EngineHost.Step();

        var sound = MenuHost.Make<SoundEvent>();
        sound.Play(2);
        sound.Play(14); // past the list: nothing
        SoundManager.PlaySound_PitchRandom(SE.BefEveType.Cr);
        // Only two one-shots play: id 14 is dropped and the pitch-random call plays clips[12].
        Assert.Equal(new[] { clips[2], clips[12] }, EngineHost.OneShots(source));

        SoundManager.VolumeChange("SE", 0.5f);
        SoundManager.VolumeChange("BGM", 0.05f); // -19 dB is under -18: silence
        Assert.Equal((-10f, -80f), (MenuHost.Mixer(mixer, "SE"), MenuHost.Mixer(mixer, "BGM")));
        Time.timeScale = 0;
        EngineHost.Step();
        Assert.Equal(-80f, MenuHost.Mixer(mixer, "SE"));
        Time.timeScale = 1;
        EngineHost.Step();
        Assert.Equal(-10f, MenuHost.Mixer(mixer, "SE"));

        SoundManager.SceneLoadStart();
        SceneManager.LoadScene("Load Scene", LoadSceneMode.Additive);
        Assert.Equal(0f, AudioListener.volume);
        SceneManager.LoadScene("City");
        Assert.Equal(1f, AudioListener.volume);
    }
}
