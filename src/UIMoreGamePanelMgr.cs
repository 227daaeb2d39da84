/*
 * Builds the "more games" panel. Start takes the cached config list, creates one item per entry
 * under _groupContainer and hooks up the back button. Clicking an item finds its entry by the
 * item's name and dispatches "MoreOfUsCanvas_OpenApp" with that entry's package name, which
 * MoreOfUsCanvas handles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMoreGamePanelMgr : MonoBehaviour
{
    //将对应的配置文件加载到json数据对象中；
    List<SpreadUINode> SpreadUIList;
    [SerializeField]
    GameObject _container;
    [SerializeField]
    GameObject _groupContainer;
    [SerializeField]
    GameObject _preItem;
    [SerializeField]
    UI_More _uiMore;
    [SerializeField]
    Button _btnBack;
    void Awake()
    {
    }
    private void OnDestroy()
    {
    }


    void Start()
    {
        Init();
        ShowItem();
        _btnBack.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮", false);
            // Hiding rather than destroying keeps the built items, and Start does not run again
            // when the panel is shown later.
            gameObject.SetActive(false);
        });
    }
    void Init()
    {
        SpreadUIList = Singleton<UIMoreGameConfig>.Instance.SpreadUIList;
    }
    void ShowItem()
    {
        // Existing children mean items were already built, so building is skipped to avoid
        // duplicates.
        if (_groupContainer.transform.childCount > 0)
        {
            return;
        }

        //显示孩子item
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            var item = Instantiate(_preItem);
            var nameText = item.transform.Find("Name").GetComponent<Text>();
            // Odd indexes get a different background sprite and name color, so rows alternate.
            if (i % 2 != 0)
            {
                item.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/车厢2");
                nameText.color = new Color(255f, 108f / 255f, 93f / 255, 255f);
            }
            var icon = item.transform.Find("Icon").GetComponent<Image>();
            icon.sprite = Resources.Load<Sprite>("Sprite/" + SpreadUIList[i].Sprite);
            nameText.text = SpreadUIList[i].Name;
            item.transform.SetParent(_groupContainer.transform);
            item.transform.localScale = Vector3.one;
            // OnBtnClick matches entries by this name, so entries sharing a Name each dispatch a
            // message on one click.
            item.name = SpreadUIList[i].Name;
            EventTriggerListener.Get(item).onClick = OnBtnClick;
            // From the third item on, each item widens the container by 700; with 5 entries,
            // indexes 2 to 4 add 2100 in total.
            if (i > 1)
            {
                SetContainerSize();
            }
        }
    }

    /// <summary>
    /// 打开小游戏
    /// </summary>
    /// <param name="go"></param>
    void OnBtnClick(GameObject go)
    {
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            if (SpreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);
                var packageName = SpreadUIList[i].Packname;
                MessageCenter.DispatchMessage("MoreOfUsCanvas_OpenApp", new MessageEntity(null, packageName));
            }
        }
    }

    void SetContainerSize()
    {
        var size = _container.GetComponent<RectTransform>().sizeDelta;
        size.x += 700;
        _container.GetComponent<RectTransform>().sizeDelta = size;
    }
}
