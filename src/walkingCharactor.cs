/*
 * Walks a character horizontally to a shop's x position, then loads that shop's scene.
 * WalkIntoShop stops physics motion, turns the sprite when the shop lies behind it, and starts a
 * smoothstep walk lasting about one second. Within 0.1 units of the target, it stores
 * charactorIndex in GameData2 and loads the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class walkingCharactor : MonoBehaviour
{
	public int charactorIndex;

	public bool facingLeft;
	
	bool isPass;
	
	void Start()
	{
		
	}
	
	public void WalkIntoShop(float posShopX, string shopName)
	{
		gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		
		if(facingLeft)
		{
			// When facing left with the shop at or to the right, the character must turn; facing
			// right mirrors this.
			isPass = transform.position.x - posShopX > 0 ? false : true;
		}else
		{
			isPass = transform.position.x - posShopX > 0 ? true : false;
		}
		
		if(isPass)
		{
			Flip();
		}
		StartCoroutine(Walk(gameObject.transform.position.x,posShopX,1.0f,shopName));
	}
	
	private IEnumerator Walk(float startX, float endX, float speed, string shopName)
	{
		
		float t = 0;
		while(t < 1)
		{
			t += Time.deltaTime * speed;
			transform.position = new Vector3(Mathf.SmoothStep(startX, endX, t),transform.position.y,transform.position.z);
			
			if(Vector3.Distance(transform.position, new Vector3(endX, transform.position.y, transform.position.z)) < 0.1f)
			{
				GameData2.CurrentCharactorIndex = charactorIndex;
				SceneManager.LoadScene(shopName);
			}
		
			yield return 0;
			
		}
		
	}
	
	public void Flip()
	{
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
}
