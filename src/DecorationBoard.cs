/*
 * Moves the decoration board forward on "DecorationBoard_UpdateStep" notifications, which is
 * DragIngrediant's default next-step message. The first triggers "BoardStep2". The second plays
 * the exit animation, the spark particle and the sound, then loads "RestaurantDeepfry". Start also
 * sets GameData2.PieceNumber to 3.
 */
using UnityEngine;
using System.Collections;

public class DecorationBoard : MonoBehaviour
{
    public GameObject SparkParticle;
    public AudioClip ClipSpark;
    private int step = 1;
    private Animator animator;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "DecorationBoard_UpdateStep");
    }

    // Use this for initialization
    void Start()
    {
        GameData2.PieceNumber = 3;

        animator = gameObject.GetComponent<Animator>();
    }

    void DecorationBoard_UpdateStep()
    {
        if (step == 1)
        {
            animator.SetTrigger("BoardStep2");
        }
        else if (step == 2)
        {
            StartCoroutine(StartFinish());
        }

        // Notifications after the second only advance step and have no other effect.
        step++;
    }

    IEnumerator StartFinish()
    {
        animator.SetTrigger("BoardExit");
        yield return new WaitForSeconds(0.8f);
        Instantiate(SparkParticle);
        SoundManager.instance.PlaySingle(ClipSpark);
        yield return new WaitForSeconds(2.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("RestaurantDeepfry");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
