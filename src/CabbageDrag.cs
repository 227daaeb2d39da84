/*
 * Lets the player peel cabbage leaves by pressing inside a left or right touch zone and dragging
 * downward. A press picks the side. Each later frame chooses the outermost visible leaf on that
 * side, or the center leaf once both inner leaves are hidden, and scrubs that leaf's DragonBones
 * animation to follow the drag. A full drag hides the leaf and posts a notification carrying the
 * animation name; releasing early plays the matching back animation. All of this runs in Update,
 * driven by fingerTouchState and zone.
 */
using UnityEngine;
using DragonBones;

public class CabbageDrag : MonoBehaviour
{
    public BoxCollider2D LeftTouchZone;
    public BoxCollider2D RightTouchZone;


    public MeshRenderer LeftLeafOutter;
    public MeshRenderer RightLeafOutter;
    public MeshRenderer LeftLeafInner;
    public MeshRenderer RightLeafInner;

    //緊貼在中間的葉子
    public MeshRenderer CenterLeaf;

    public UnityArmatureComponent ArmatureCabbage;

    //手指所触摸的状态
    private int fingerTouchState;
    /// <summary>
    /// Left unassigned, so it is 0, the same default as fingerTouchState; the component therefore
    /// starts with no drag in progress.
    /// </summary>
    private int FINGER_STATE_NULL;

    /// <summary>
    /// World-space downward drag distance that counts as a full peel; with 5, a 2-unit drag scrubs
    /// the animation to 40 percent.
    /// </summary>
    public float DistanceRequired = 5;
    private int FINGER_STATE_TOUCH = 1;
    private int FINGER_STATE_ADD = 2;

    //手指第一次触碰屏幕的坐标
    private float fingerBeginX;
    private float fingerBeginY;

    //手指当前触碰屏幕的坐标
    private float fingerCurrentX;
    private float fingerCurrentY;

    //每一个Update滑动的距离
    private float fingerSegmentX;
    private float fingerSegmentY;

    private string zone = string.Empty;



    // Start is called before the first frame update
    void Start()
    {
        ArmatureCabbage.animation.Play("Idle");
    }

    // Update is called once per frame
    void Update()
    {

        // These locals start empty every frame, so the release check below only sees an animation
        // name chosen by this same frame's drag step.
        string strSkin=string.Empty;
        string strSkinReverse = string.Empty;
        float percentageY = 0;

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            Vector3 TouchWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
            Vector3 TouchZone = new Vector3(TouchWorldPos.x, TouchWorldPos.y, 0);

            // The click is tested against the zone bounds at z 0; a press outside both zones
            // clears zone and returns early, which also skips the release check for that frame.
            if (LeftTouchZone.bounds.Contains(TouchZone))
            {
                zone = "left";
            }
            else if (RightTouchZone.bounds.Contains(TouchZone))
            {
                zone = "right";
            }
            else
            {
                zone = string.Empty;
            }

            if(zone==string.Empty)
            {
                return;
            }


            if (fingerTouchState == FINGER_STATE_NULL)
            {
                fingerTouchState = FINGER_STATE_TOUCH;

                Vector3 TouchWorldPos2 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.farClipPlane));
                fingerBeginX = TouchWorldPos2.x;
                fingerBeginY = TouchWorldPos2.y;
            }
        }

        if(fingerTouchState == FINGER_STATE_TOUCH)
        {
            MeshRenderer tempLeaf=null;

            if(zone==string.Empty)
            {
                return;
            }


            Vector3 TouchWorldPos2 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.farClipPlane));
            fingerCurrentX = TouchWorldPos2.x;
            fingerCurrentY = TouchWorldPos2.y;

            float Distance = Mathf.Abs(Vector2.Distance(new Vector2(fingerCurrentX, fingerCurrentY), new Vector2(fingerBeginX, fingerBeginY)));

            //拿左区
            if (zone == "left")
            {
                //如果有外侧的叶子，取外侧的叶子
                if (LeftLeafOutter.GetComponent<MeshRenderer>().enabled == true)
                {
                    tempLeaf = LeftLeafOutter;
                    strSkin = "LeftLeafOuterRotate";
                    strSkinReverse = "LeftLeafOuterRotateBack";
                }
                else if (LeftLeafOutter.GetComponent<MeshRenderer>().enabled == false && LeftLeafInner.GetComponent<MeshRenderer>().enabled == true)
                {
                    // Reached only after the outer leaf has been hidden by a finished peel; if
                    // both side leaves are hidden tempLeaf stays null unless the center rule below
                    // applies.
                    tempLeaf = LeftLeafInner;
                    strSkin = "LeftLeafInnerRotate";
                    strSkinReverse = "LeftLeafInnerRotateBack";
                }
            }
            else if (zone == "right")
            {
                if (RightLeafOutter.GetComponent<MeshRenderer>().enabled == true)
                {
                    tempLeaf = RightLeafOutter;
                    strSkin = "RightLeafOuterRotate";
                    strSkinReverse = "RightLeafOuterRotateBack";
                }
                else if (RightLeafOutter.GetComponent<MeshRenderer>().enabled == false && RightLeafInner.GetComponent<MeshRenderer>().enabled == true)
                {
                    tempLeaf = RightLeafInner;
                    strSkin = "RightLeafInnerRotate";
                    strSkinReverse = "RightLeafInnerRotateBack";
                }
            }

            //如果缺口在左侧或右侧，并且靠近中间的两个叶子都不见，那么开始拿中间的叶子
            if(zone!=string.Empty && RightLeafInner.GetComponent<MeshRenderer>().enabled==false && LeftLeafInner.GetComponent<MeshRenderer>().enabled == false)
            {
                 // Overrides the side's choice whenever both inner leaves are hidden, whichever
                 // zone was pressed; the center animation uses the same name forward and back.
                 tempLeaf = CenterLeaf;
                 strSkin = "CenterLeafScreeze";
                 strSkinReverse = "CenterLeafScreeze";
            }

             // Only downward movement counts: beginY minus currentY is clamped to
             // 0..DistanceRequired, then normalized. With DistanceRequired 5, dragging 7 units
             // down gives 1 and dragging up gives 0.
             percentageY = Mathf.Clamp(fingerBeginY - fingerCurrentY, 0, DistanceRequired) / DistanceRequired;
            Debug.Log("percentageY:" + percentageY);


            // A full drag hides the leaf, returns the armature to Idle and hands strSkin to
            // observers of CabbageBowl_CreateFallingCabbage; clearing zone means a release this
            // frame plays no back animation.
            if (tempLeaf != null && percentageY >= 1)
            {
                percentageY = 0;
                tempLeaf.enabled = false;

                ArmatureCabbage.animation.Play("Idle", -1);

                NotificationCenter.DefaultCenter().PostNotification(this, "CabbageBowl_CreateFallingCabbage", strSkin);

                fingerTouchState = FINGER_STATE_NULL;
                zone = string.Empty;

                strSkin = string.Empty;
                strSkinReverse = string.Empty;

            }
            else if (tempLeaf != null)
            {
                // Fades the leaf animation in on a group named after itself, jumps it to the drag
                // fraction of its length and stops it, so the pose tracks the finger. Example:
                // totalTime 0.5 s at 40 percent lands at 0.2 s.
                DragonBones.AnimationState stateD = ArmatureCabbage.animation.FadeIn(strSkin, -1, 1, 0, strSkin);
                stateD.currentTime = percentageY * stateD.totalTime;
                stateD.resetToPose = false;
                stateD.Stop();

        }

        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            // The back animation plays once, and only if this frame's drag step picked a leaf.
            if (zone!=string.Empty && strSkinReverse!=string.Empty)
            {
                ArmatureCabbage.animation.Play(strSkinReverse, 1);
            }
            fingerTouchState = FINGER_STATE_NULL;
            zone = string.Empty;
        }

    }
}
