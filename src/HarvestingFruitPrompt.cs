using UnityEngine;
using DG.Tweening;
public class HarvestingFruitPrompt : MonoBehaviour
{
    private Vector3 self;
    void Start()
    {
        self = transform.position;
        Prompt();
    }


    private void Prompt()
    {
        transform.position = self;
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
