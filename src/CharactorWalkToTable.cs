/*
 * Slides the walking customer from x -13 to x 0 over about 3.3 seconds, easing in and out with
 * SmoothStep. On arrival it posts CharactorRandomCreator_CreateSit once, so the creator can swap
 * in the seated prefab.
 */
using UnityEngine;
using System.Collections;

public class CharactorWalkToTable : MonoBehaviour {
	
	/// <summary>
	/// Guards the arrival post: x stays within 0.1 of the end for several frames before t reaches
	/// 1, and without this flag each of those frames would post again.
	/// </summary>
	private bool isExcuted;

	// Use this for initialization
	void Start () {
		StartCoroutine(Walk(-13,0,0.3f));
	}

    IEnumerator Walk(float startX,float endX,float speed)  
    {  
        float t=0.0f;  
        while(t<1.0f)  
        {  
            //t最开始初始值为0，然后会慢慢变为1
            t+=Time.deltaTime*(speed);  
  
            //Mathf.SmoothStep就是这句话的关键
            //x在startX和endX之间显示，由t决定具体数值
            //t从0开始变大，所以startX变大，也就是向右移动
            transform.position=new Vector3(Mathf.SmoothStep(startX,endX,t ),transform.position.y,transform.position.z);
            
            if(Vector3.Distance(transform.position,
                new Vector3(endX,transform.position.y,transform.position.z))<0.1f && !isExcuted)
            {
                isExcuted = true;
                NotificationCenter.DefaultCenter().PostNotification(this,"CharactorRandomCreator_CreateSit");
            }
            




            yield return 0;  
        }  
  
    }  

	// Update is called once per frame
	void Update () {
	
	}
}
