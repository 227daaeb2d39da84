/*
 * Floating score popup: SetScore shows "+score", gives one upward push and destroys the popup
 * after 2 seconds.
 */
using UnityEngine;

public class AddScore3 : MonoBehaviour
{

    public TextMesh text1;

    void Start()
    {

    }

    public void SetScore(int score)
    {
        Destroy(this.gameObject, 2f);
        this.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 80f);
        text1.text = "+" + score.ToString();
    }
}
