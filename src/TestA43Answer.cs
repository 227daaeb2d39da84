/*
 * Shows this answer's sprite as a hint while a matching player piece is near it. Each frame it
 * checks the "Player" objects cached at start whose PlayerType equals AnswerType. It shows the
 * sprite within TipMinDistance and hides it otherwise, and when several players match, the last
 * one checked sets the frame's state.
 */
using UnityEngine;

public class TestA43Answer : MonoBehaviour
{
    public int AnswerType = 0;
    private GameObject[] players;
    public float TipMinDistance = 0.25f;
    
	// Use this for initialization
	void Start () {
        players = GameObject.FindGameObjectsWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
        foreach (GameObject player in players)
        {
            if (player.GetComponent<TestA43Player>().PlayerType == this.AnswerType)
            {
                float distance = Vector2.Distance(gameObject.transform.position, player.transform.position);
                // With the default 0.25, a player 0.2 units away shows the hint and one 0.3 units
                // away hides it.
                if (distance <= TipMinDistance)
                {
                    if (player.GetComponent<TestA43Player>().PlayerType == AnswerType)
                    {
                        gameObject.GetComponent<SpriteRenderer>().enabled = true;
                    }
                    else
                    {
                        gameObject.GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
                else
                {
                    gameObject.GetComponent<SpriteRenderer>().enabled = false;
                }
                
            }
        }
	}
}
