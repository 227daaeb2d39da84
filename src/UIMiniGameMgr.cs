/*
 * Each of three inspector-assigned buttons plays the click sound, then replaces the current scene
 * with one mini-game scene. The scene names must be in the build settings for LoadScene to
 * succeed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMiniGameMgr : MonoBehaviour
{
    [SerializeField] private Button _btnGame1;
    [SerializeField] private Button _btnGame2;
    [SerializeField] private Button _btnGame3;
    void Start()
    {
        _btnGame1.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            SceneManager.LoadScene("ShotGame");
        });

        _btnGame2.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            SceneManager.LoadScene("HarvestingFruit");
        });

        _btnGame3.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            SceneManager.LoadScene("DodgeGame");
        });
    }

    
}
