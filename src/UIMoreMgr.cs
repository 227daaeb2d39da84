/*
 * Expands and collapses a fan of menu items from the Button on the same object. Each click flips
 * _isShow, tweens every item to its slot or back to the origin, and slides an optional mini-game
 * panel aside while the menu is open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIMoreMgr : MonoBehaviour
{
    /// <summary>
    /// Target slots are matched to _Items by index, so this array needs at least as many entries as
    /// _Items.
    /// </summary>
    [SerializeField] private Transform[] _trans;
    [SerializeField] private Transform[] _Items;
    [SerializeField] private GameObject _goMiniGame;
    private Button _btn;
    private bool _isShow;
    private float _miniGamePosX;
    // Use this for initialization
    void Start()
    {
        if(_goMiniGame != null)
        {
            // Remembers the panel's starting X so that closing the menu returns the panel exactly
            // there.
            _miniGamePosX = _goMiniGame.GetComponent<RectTransform>().anchoredPosition.x;
        }
        _btn = GetComponent<Button>();
        for (int i = 0; i < _Items.Length; i++)
        {
            // Items start invisible at zero scale and _isShow starts false, so the first click
            // always opens the menu.
            _Items[i].localScale = Vector3.zero;
        }
        _btn.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("Level1Button", false);
            _isShow = !_isShow;
            if (_isShow)
            {             
                for (int i = 0; i < _Items.Length; i++)
                {
                    _Items[i].DOLocalMove(_trans[i].localPosition, 0.2f);
                    _Items[i].DOScale(Vector3.one, 0.5f);
                }
            }
            else
            {
                for (int i = 0; i < _Items.Length; i++)
                {                
                    _Items[i].DOLocalMove(Vector3.zero,0.2f);
                    _Items[i].DOScale(Vector3.zero, 0.3f);
                }
            }

            if (_goMiniGame != null)
            {
                if (_isShow)
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(-460f, 0.2f);
                }
                else
                {
                    _goMiniGame.GetComponent<RectTransform>().DOAnchorPosX(_miniGamePosX, 0.2f);
                }
            }
        });
    }

}
