/*
 * Gives a fruit a random look and links it to its timer bar in _np. _texture holds four fruit
 * sprites followed by four matching sprites for the first child. The child is shown and the fruit
 * faded by Fruitover, and AddTime reverses both.
 */
using UnityEngine;
using DG.Tweening;



public class HarvestingFruitfruit : MonoBehaviour
{


    [SerializeField] private HarvestingFruitNormalProgress _np;
    [SerializeField] private Sprite[] _texture;
    // Start is called before the first frame update
    void Start()
    {


        // The integer Range(0, 4) returns 0 to 3, so _texture needs at least 8 entries for the
        // kind + 4 lookup.
        int kind = Random.Range(0, 4);
        GetComponent<SpriteRenderer>().sprite = _texture[kind];
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = _texture[kind + 4];
        transform.GetChild(0).gameObject.SetActive(false);
    }
    public void Fruitover()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        GetComponent<SpriteRenderer>().DOFade(0.1f, 1);
        
    }
    public void AddTime()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        GetComponent<SpriteRenderer>().DOFade(1, 1);
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching a Respawn object costs 4 seconds. Reaching the basket counts the fruit and
        // destroys both the fruit and its bar.
        if (collision.tag == "Respawn")
        {
            _np.CurTime();
        }
        if (collision.tag == "basket")
        {
            HarvestingFruitManager.Instance.AddFruit();
            Destroy(_np.gameObject);
            Destroy(gameObject);
        }

    }
}
