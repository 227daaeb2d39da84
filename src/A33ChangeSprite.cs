/*
 * Alternates the SpriteRenderer between the first two entries of ChangeSprite every attackTime
 * seconds, which Start sets to 2. The countdown is clamped to exactly zero so the equality test
 * below fires, and the first swap happens on the first frame.
 */
using UnityEngine;

public class A33ChangeSprite : MonoBehaviour
{
    public float attackTimer;
    public float attackTime;
    public Sprite[] ChangeSprite;
    int currentSpriteIndex;
    void Start()
    {
        attackTimer = 0;
        attackTime = 2;
    }

    // Update is called once per frame
    void Update()
    {
        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }
        if (attackTimer < 0)
        {
            attackTimer = 0;
        }

        if (attackTimer == 0)
        {
			this.gameObject.GetComponent<SpriteRenderer>().sprite = ChangeSprite[currentSpriteIndex];

			// The index toggles between 0 and 1, so only ChangeSprite[0] and ChangeSprite[1] are
			// ever shown.
			if(currentSpriteIndex==1)
			{
				currentSpriteIndex = 0;
			}
			else if(currentSpriteIndex==0)
			{
				currentSpriteIndex = 1;
			}
            attackTimer = attackTime;
        }
    }
}
