using UnityEngine;
using UnityEngine.SceneManagement;
using StandIn;
using Xunit;

public class ShellTests : GameTest
{
    [Fact]
    public void SH1_StartTheGame()
    {
        var click = Clip("click");
        SoundManager sound = null;
        UI_Play play = null;
        Host.Build(() =>
        {
            sound = Sound();
            play = Add<UI_Play>("Play");
            play.clipClick = click;
        });
        Host.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("GamePlayTimes"));
        play.Play();
        Host.Step();
        Assert.Same(click, sound.efxSource.clip);
        Assert.Contains("click", Host.AudioPlays);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SH1_NoClickWhenEffectsOff()
    {
        SoundManager sound = null;
        UI_Play play = null;
        Host.Build(() => { sound = Sound(); play = Add<UI_Play>("Play"); play.clipClick = Clip("click"); });
        sound.EffectEnable = false;
        play.Play();
        Host.Step();
        Assert.Null(sound.efxSource.clip);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }
}
