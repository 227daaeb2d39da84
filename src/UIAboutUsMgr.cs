/*
 * Wires the about page's buttons: one opens a website, a close button hides the scroll panel, and
 * a second button found by name shows that panel, but only when IsShowXieYi is set before Start
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAboutUsMgr : MonoBehaviour
{
    private Button _btnAboutUs;
    private Button _btnXieYi;
    [SerializeField] private Button _btnClose;
    [SerializeField] private GameObject _goScroll;

    public bool IsShowXieYi;

    void Start()
    {
        // The button is found by object name, so an active object with exactly this name and a
        // Button component must exist when Start runs.
        _btnAboutUs = GameObject.Find("关于我们").GetComponent<Button>();
        _btnAboutUs.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            Application.OpenURL("http://studio.example/");
        });

        _btnClose.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            _goScroll.SetActive(false);
        });

        if (IsShowXieYi)
        {
            _btnXieYi = GameObject.Find("隐私协议").GetComponent<Button>();
            _btnXieYi.onClick.AddListener(() =>
            {
                Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
                _goScroll.SetActive(true);
            });
        }
    }
}
