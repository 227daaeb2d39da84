/*
 * Walks the character from x 0 to x -15 with eased motion, then loads the Home scene. t grows by
 * deltaTime × 0.3 each frame, so the walk takes about 3.3 seconds. SmoothStep makes it start and
 * end slowly, and at t 0.5 x is -7.5. The scene loads once x is within 0.1 of the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class CharactorWalkOutOfShop : MonoBehaviour {
	
	public int charactorIndex;


	// Use this for initialization
	void Start () {
		StartCoroutine(Walk(0,-15,0.3f,"Home"));
	}

    IEnumerator Walk(float startX,float endX,float speed,string shopName)  
    {  
        float t=0.0f;  
        while(t<1.0f)  
        {  
            //t最开始初始值为0，然后会慢慢变为1
            t+=Time.deltaTime*(speed);  
  
            //Mathf.SmoothStep就是这句话的关键
            //x在startX和endX之间显示，由t决定具体数值
            transform.position=new Vector3(Mathf.SmoothStep(startX,endX,t ),transform.position.y,transform.position.z);
            
            if(Vector3.Distance(transform.position,
                new Vector3(endX,transform.position.y,transform.position.z))<0.1f)
            {
                SceneManager.LoadScene(shopName);
            }
            




            yield return 0;  
        }  
  
    }  

	// Update is called once per frame
	void Update () {
	
	}
}
