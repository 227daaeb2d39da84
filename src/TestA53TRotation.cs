/*
 * Turns this 2D object through a list of angles on double clicks, and reports once it reaches a
 * target orientation. Each press casts a ray at the mouse. A hit on an object with this object's
 * name counts as a click, and two clicks less than 0.5 s apart in real time count as a double
 * click. Each double click applies AngelList[AngelIndex] about the z axis and then moves the index
 * on, going back to 0 after the end. When CheckMeet passes, it sets Condition2Meeted, posts
 * "TestA53GameManager_Check" and stops all further clicking.
 */
using UnityEngine;

public class TestA53TRotation : MonoBehaviour
{
    private bool canDoubleClick = true;

    public float[] AngelList;
    public float TargetAngel;

    public bool Condition2Meeted;

    private int AngelIndex = 0;


    private double lastClickTime = 0;
    private double clickTime = 0;

    void Start ()
    {
		
	}
	
	void Update ()
	{
        if (false == canDoubleClick)
            return;

	    if (Input.GetMouseButtonDown(0))
	    {
	        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
	        if (hit.collider != null)
	        {
	            // The match is by name, so any object that shares this name also triggers the
	            // rotation.
	            if (hit.transform.name == gameObject.transform.name)
	            {
                    clickTime = Time.realtimeSinceStartup;

                    print ("点击到了" + transform.name);

	                // The return after a double click skips updating lastClickTime. A further
	                // click within 0.5 s of the first click therefore counts as another double
	                // click.
	                if (clickTime - lastClickTime < 0.5f)
	                {
	                    print("双击" + transform.name);


                        if (AngelIndex >= AngelList.Length)
                            AngelIndex = 0;

                        gameObject.transform.rotation = Quaternion.AngleAxis(AngelList[AngelIndex], Vector3.forward);

                        if (CheckMeet())
	                    {
	                        Condition2Meeted = true;

                            NotificationCenter.DefaultCenter().PostNotification(this, "TestA53GameManager_Check",gameObject);
	                        canDoubleClick = false;
                        }

	                    AngelIndex++;
	                    return;
	                }
                    lastClickTime = clickTime;
	            }

	        }

	    }
    }


    private bool CheckMeet()
    {
        // This compares the quaternion's z component, not an angle in degrees. For a turn of θ
        // about z, z equals sin(θ/2), so a 90° turn gives about 0.7071, and TargetAngel has to be
        // given in that form.
        if ((Mathf.Abs(Mathf.Abs(gameObject.transform.rotation.z) - Mathf.Abs(TargetAngel)) <= 0.0001f))
        {
            Debug.Log("符合");
            return true;
        }
        else
        {
            Debug.Log("不符合");
            return false;
        }
    }

}
