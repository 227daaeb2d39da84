/*
 * Loops a hint animation. From its start position it shrinks to 0.6 scale in a second, slides 6
 * units right over two seconds, grows to 0.8, then jumps back and repeats. Each step starts in the
 * previous tween's completion callback.
 */
using UnityEngine;
using DG.Tweening;
public class HarvestingFruitPrompt : MonoBehaviour
{
    private Vector3 startPos;
    void Start()
    {
        startPos = transform.position;
        Prompt();
    }


    private void Prompt()
    {
        transform.position = startPos;
        transform.DOScale(0.6f,1).onComplete=()=> 
        {
            transform.DOMoveX(transform.position.x + 6, 2).onComplete = () =>
            {
                transform.DOScale(0.8f,1).onComplete=()=> 
                {
                    Prompt();
                };
            };
        };
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
