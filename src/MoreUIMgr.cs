/*
 * Shows a slide-in panel of promoted apps read from a JSON config. Opening tweens the panel down;
 * on the first open, it then builds one icon per entry, sizes the scroll container and starts the
 * background animation. Clicking an icon passes that entry's package name to UI_More.GoToApp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using DragonBones;

/// <summary>
/// Field names must match the JSON keys exactly, because JsonUtility maps fields by name.
/// </summary>
[System.Serializable]
public class SpreadUIData
{
    public List<SpreadUINode> SpreadUIList;
}
[System.Serializable]
public class SpreadUINode
{
    public string Name;
    public string Packname;
    public string Sprite;
}
public class MoreUIMgr : MonoBehaviour
{
    private List<SpreadUINode> _spreadUIList;
    [SerializeField] private GameObject _container;
    [SerializeField] private GameObject _goPre;
    [SerializeField] private UI_More _uiMore;
    [SerializeField] private GameObject _goTarget;

    private Button _btnShow;
    [SerializeField] private Button _btnClose;
    [SerializeField] private UnityArmatureComponent _bgBone;

    [SerializeField] private Button _btnNewShow;
    [SerializeField] private GameObject _goMask;
    /// <summary>
    /// 使用此属性获取列表，读取json文字转换字典出问题
    /// </summary>
    public List<SpreadUINode> SpreadUIList
    {
        get
        {
            if (_spreadUIList == null)
            {
                _spreadUIList = new List<SpreadUINode>();
                // The list is loaded lazily on first access and cached, so the config is read once
                // per instance.
                SpreadUIData _listData = ConfigManagerByJson.AnalysisJson<SpreadUIData>("Config/SpreadUIConfig");

                _spreadUIList = _listData.SpreadUIList;
            }

            return _spreadUIList;
        }
    }

    void Start()
    {
        _btnNewShow.onClick.AddListener(MoreGameUIShow);

        _btnClose.onClick.AddListener(MoreGameUIHide);

        _bgBone.AddDBEventListener(EventObject.COMPLETE, OnBgBoneAnimFinish);

        //显示推广菜单
        if (PlayerPrefs.GetInt("GamePlayTimes") >= 3 && PlayerPrefs.GetInt("IsShowMoreGameUI") == 0)
        {
            MoreGameUIShow();
            PlayerPrefs.SetInt("IsShowMoreGameUI", 1);
        }
    }

    void MoreGameUIShow()
    {
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
        _goTarget.transform.DOLocalMoveY(20, 0.5f).onComplete = OnShowComplete;
        _goMask.SetActive(true);
    }

    void MoreGameUIHide()
    {
        Singleton<AudioManager>.Instance.PlayEffect("Level2Button", false);
        _goTarget.transform.DOLocalMoveY(1200, 0.5f);
        _goMask.SetActive(false);

    }

    void OnShowComplete()
    {
        // Existing children mean the icons were built on an earlier open, so the rebuild and the
        // Start animation are both skipped.
        if(_container.transform.childCount > 0)
        {
            return;
        }

        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            GameObject _icon = Instantiate(_goPre);
            _icon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + SpreadUIList[i].Sprite);
            _icon.transform.SetParent(_container.transform);
            // SetParent keeps world scale by default, which can leave a copy resized under the
            // container; this line resets it.
            _icon.transform.localScale = Vector3.one;
            _icon.name = SpreadUIList[i].Name;
            EventTriggerListener.Get(_icon).onClick = OnBtnClick;
        }

        _bgBone.animation.Play("Start",1);

        SetContainerSize();
    }

    void SetContainerSize()
    {
        // Icons sit in rows of four, rounded up, at 250 units per row. For example, 9 icons give
        // 9/4 = 2 rows plus 1 for the remainder, so the height is 750.
        int _rows = _container.transform.childCount / 4;
        if (_container.transform.childCount % 4 != 0)
        {
            _rows += 1;
        }

        Vector2 _size = _container.GetComponent<RectTransform>().sizeDelta;
        _size.y = _rows * 250;
        _container.GetComponent<RectTransform>().sizeDelta = _size;
    }

    void OnBgBoneAnimFinish(string type, EventObject eo)
    {
        if (eo.animationState.name == "Start")
        {
            // When the one-shot Start animation completes, this switches to Idle2. A play count of
            // -1 leaves the count to the animation data.
            _bgBone.animation.Play("Idle2",-1);
        }
    }

    void OnBtnClick(GameObject go)
    {
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            // Every entry whose Name matches calls GoToApp, including duplicates.
            if (SpreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);

                 _uiMore.GoToApp(SpreadUIList[i].Packname);
                  

            }
        }
    }
   

}
