/*
 * Makes an ingredient draggable with the mouse and drops it onto a named target. A press raycasts
 * under the cursor and records the hit collider's name; only the instance whose GameObject has
 * that name reacts, following the cursor while enlarged. On release, if its position lies inside
 * the target's BoxCollider2D bounds it posts TouchMethod with its own name and destroys its
 * parent; otherwise a coroutine slides it back to its start, blocking input until it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragSaladIngrediant : MonoBehaviour
{
    // Use this for initialization

    GameObject TargetObject;

    public string TargetObjectName = "Bowl";

    public string TouchMethod = "SaladIngrediantBowl_AddIngrediant";

    float OriginalSize;

    bool isMouseDown;
    string whowasclicked;

    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;

    //自己不能被触摸
    private bool dontTouchMe;

    void Start()
    {
        // Only the x scale is stored; release restores all three axes to it.
        OriginalSize = this.gameObject.transform.localScale.x;

        TargetObject = GameObject.Find(TargetObjectName);
        originalPosition = this.gameObject.transform.position;

    }

    void Update()
    {
        //点击事件
        if (Input.GetMouseButtonDown(0))

        {
            //鼠标按键按下
            //主相机后去来自相机发的射线
            RaycastHit2D hit = Physics2D.Raycast((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            //射线检测碰撞返回值；
            //(Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) 屏幕坐标和世界坐标相转换
            //Vector2.zero 射线方向（不产生射线方向） 

            //Physics2D专门做2d碰撞的

            if (hit.collider != null)
            {
                // Every instance sets isMouseDown on any hit; the name check below lets only the
                // hit object continue.
                isMouseDown = true;
                whowasclicked = hit.collider.name;
                //获得射线碰撞到的对象的名称
            }
        }
                

        //这句话只能保证，你移动的是你点击的物体，且它不在移动中
        if (whowasclicked != this.gameObject.name || dontTouchMe)
        {
            // dontTouchMe also blocks input while the return slide runs.
            return;
        }

        //点击后弹起按键
        if (Input.GetMouseButtonUp(0) && isMouseDown == true)
        {
            //循环遍历图片，将其层级设置为6，让其显示在最前面的层

            SpriteRenderer[] SRs = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer SR in SRs)
            {
                SR.sortingOrder = 6;
            }


            isMouseDown = false;

            // Zeroing this makes the next drag's first frame only record the cursor instead of
            // moving the object.
            lastMousePosition = Vector3.zero;

            this.gameObject.transform.localScale = new Vector3(OriginalSize, OriginalSize, OriginalSize);


            bool MovingBack = true;

            //首先获得碰撞器
            BoxCollider2D TargetBC2 = TargetObject.GetComponent<BoxCollider2D>();

            Vector3 MatchingPos = this.gameObject.transform.position;

            //如果边框随文章周期性改变的话，需要修改，，碰撞器的位置大小都有可能随着页面的变化而发生变化

            if (TargetBC2.bounds.Contains(MatchingPos))
            {
                MovingBack = false;

                NotificationCenter.DefaultCenter().PostNotification(this, TouchMethod, this.gameObject.name);
                // The whole parent hierarchy is removed right after the notification is posted, so
                // the object needs a parent.
                Destroy(this.gameObject.transform.parent.gameObject);

            }

            if (MovingBack)
            {
                TestA1OptionObject_MoveBack();
            }

        }

        //将图片设置的必上面的图片还要大点
        if (isMouseDown == true)
        {
            // Skipped on the first frame of a drag, when no previous cursor position exists yet.
            if (lastMousePosition != Vector3.zero)
            {
                this.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

                // Moves by Time.deltaTime of the gap between last frame's cursor and the current
                // one, keeping z; at 60 fps that is about 1.7 percent, so the object sits just
                // behind the previous cursor point.
                Vector3 newPos = Vector3.Lerp(lastMousePosition, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime);
                newPos = new Vector3(newPos.x, newPos.y, this.gameObject.transform.position.z);

                this.gameObject.transform.position = newPos;


                //循环遍历图片，将其层级设置为6，让其显示在最前面的层

                SpriteRenderer[] SRs = this.gameObject.GetComponentsInChildren<SpriteRenderer>();

                foreach (SpriteRenderer SR in SRs)
                {
                    SR.sortingOrder = 6;
                }

            }

            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }



    public void TestA1OptionObject_MoveBack()
    {
		StartCoroutine(MoveObject(this.gameObject.transform.position, originalPosition, 0.3f));

	}

	IEnumerator MoveObject(Vector3 startPos, Vector3 endPos, float time)
	{

        dontTouchMe = true;
        float dur = 0.0f;
		// Lerp clamps t at 1, so the last step lands exactly on endPos even when dur passes time;
		// 0.3 s at 60 fps takes about 19 frames.
		while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);

            yield return null;
		}

		dontTouchMe = false;

        // Clearing the clicked name means the object needs a fresh click before it reacts again.
        whowasclicked = string.Empty;

	}


    /// <summary>
    /// Same timed slide and input lock as MoveObject.
    /// </summary>
    IEnumerator MoveToTarget(Vector3 startPos, Vector3 endPos, float time)
    {

        dontTouchMe = true;
        float dur = 0.0f;
        while (dur <= time)
        {
            dur += Time.deltaTime;
            transform.position = Vector3.Lerp(startPos, endPos, dur / time);

            yield return null;
        }

        dontTouchMe = false;

        whowasclicked = string.Empty;

    }

}
