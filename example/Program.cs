// The start: plays the host's part for the title screen. It builds the Entry scene with the
// real SoundManager and UI_Play, presses Play as a player would, steps frames and prints
// the scene that loaded and the click sound that was asked for.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using StandIn;

static class Program
{
    static void Main()
    {
        Host.Reset();
        Button play = null;
        UI_Play ui = null;
        Host.RegisterScene("Home", () => new GameObject("Home"));
        Host.RegisterScene("Entry", () =>
        {
            var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            sound.efxSourceLong = sound.gameObject.AddComponent<AudioSource>();
            sound.efxSource = sound.gameObject.AddComponent<AudioSource>();
            sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
            sound.efxSourceChannel2 = sound.gameObject.AddComponent<AudioSource>();
            var canvas = new GameObject("Canvas", typeof(RectTransform));
            canvas.AddComponent<Canvas>();
            var button = new GameObject("Play", typeof(RectTransform));
            button.transform.SetParent(canvas.transform);
            button.AddComponent<Image>();
            play = button.AddComponent<Button>();
            ui = button.AddComponent<UI_Play>();
            ui.clipClick = AudioClip.Create("click", 22050, 1, 44100, false);
        });
        SceneManager.LoadScene("Entry");
        Host.Step();
        play.onClick.AddListener(ui.Play);
        Host.Step();
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("pressing Play");
        Ui.Click(play);
        Host.Step();
        Console.WriteLine("click sound: " + string.Join(", ", Host.AudioPlays));
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " loaded");
        Console.WriteLine("times played: " + PlayerPrefs.GetInt("GamePlayTimes"));
    }
}
