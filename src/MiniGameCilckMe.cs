/*
 * Plays a sound and slides the finger to local x 500 with overshoot, five 0.8 s loops (4 s), then
 * destroys the object after those 4 s.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 小手移动的动画
/// </summary>
public class MiniGameCilckMe : MonoBehaviour
{

    [Tooltip("声音文件")]
    [SerializeField]
    AudioClip soundName;


    public RectTransform imageFinger;

    void Start()
    {
        SoundManager.instance.PlayChannel2(soundName);
        imageFinger.DOLocalMoveX(500, 0.8f).SetEase(Ease.OutBack).SetLoops(5);
        Destroy(gameObject, 4);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
