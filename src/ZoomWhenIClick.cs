/*
 * Gives a clicked sprite a squash-and-stretch bounce and optionally plays its name clip. On mouse
 * down, each instance raycasts and records the name of any hit collider tagged InteractObject. On
 * mouse up, only the instance whose GameObject name matches plays the animation, which stretches
 * the sprite by Strenth over FLTTime seconds and then restores it.
 */
using UnityEngine;
using System.Collections;

public class ZoomWhenIClick : MonoBehaviour
{
    public float FLTTime = 0.2f;
    public float Strenth = 0.2f;

    public AudioClip ClipMyName;

    /// <summary>
    /// Every instance runs the same raycast and stores the same name, so all objects sharing that
    /// name respond to one click.
    /// </summary>
    private string whowasclicked;
    private bool isMouseDown;
    private void Start()
    {
       
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
          RaycastHit2D hit=   Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.tag == "InteractObject")
                {
                    isMouseDown = true;
                    whowasclicked = hit.collider.name;
                }
            }
        }
        // All other instances stop here, including before any click, while the field is still
        // null.
        if (whowasclicked != gameObject.name)
        {
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // isMouseDown ignores a release that was not preceded by a press on an interact
            // object.
            if (isMouseDown)
            {
                StartCoroutine(StartAnimation());
                if (ClipMyName != null)
                {
                    SoundManager.instance.PlayChannel2(ClipMyName);
                }
                isMouseDown = false;

            }
           
        }
    }

    IEnumerator StartAnimation()
    {
        // The collider is turned off during the bounce so new clicks cannot start overlapping
        // coroutines; this requires a PolygonCollider2D on this object.
        this.gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        float OriginalScaleX = gameObject.transform.localScale.x;
        float OriginalScaleY = gameObject.transform.localScale.y;
        float OriginalScaleZ = gameObject.transform.localScale.z;
        // With Strenth 0.2, X goes to 1.2 times and Y to 0.8 times the original.
        float TargetScaleX = OriginalScaleX * (1.0f + Strenth);
        float TargetScaleY = OriginalScaleY * (1.0f -Strenth);

        float CurrentScaleX = OriginalScaleX;
        float CurrentScaleY = OriginalScaleY;

        float TimeSave = FLTTime;
        float DurTime = 0;
        while (DurTime <= TimeSave)
        {
            DurTime += Time.deltaTime;

            // Each Lerp starts from the current value with a growing fraction, so the scale eases
            // toward the target; Mathf.Lerp clamps t at 1, so the final frame lands exactly on it.
            CurrentScaleX = Mathf.Lerp(CurrentScaleX, TargetScaleX, DurTime/ TimeSave);
            CurrentScaleY = Mathf.Lerp(CurrentScaleY, TargetScaleY, DurTime / TimeSave);
            gameObject.transform.localScale = new Vector3(CurrentScaleX, CurrentScaleY, OriginalScaleZ);
            yield return null;
        }

        // The second phase eases back to the original X and Y over the same duration.
        DurTime = 0;
        while (DurTime <= TimeSave)
        {
            DurTime += Time.deltaTime;

            CurrentScaleX = Mathf.Lerp(CurrentScaleX, OriginalScaleX, DurTime / TimeSave);
            CurrentScaleY = Mathf.Lerp(CurrentScaleY, OriginalScaleY, DurTime / TimeSave);

            gameObject.transform.localScale = new Vector3(CurrentScaleX, CurrentScaleY, OriginalScaleZ);
            yield return null;
        }
        this.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
    }


}
