/*
 * Line matching of IQ levels A21 and A52. Press on an item of the left group draws a line that
 * follows the pointer; release on the right item of the same name fixes the line there, release
 * anywhere else removes it. Lines are tagged "Line" so the managers can hide them. When every left
 * item is joined, FinishMethod is posted once and input is ignored from then on.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragLine : MonoBehaviour
{
    public GameObject PanelLeftGroup;
    public GameObject PanelRightGroup;
    public LineRenderer LinePrefab;
    public string FinishMethod;

    private List<Transform> joinedItems = new List<Transform>();
    private LineRenderer currentLine;
    private Transform currentLeftItem;
    private bool isFinished;

    void Update()
    {
        if (isFinished)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0) && currentLine == null)
        {
            Transform leftItem = GetItemUnderPointer(PanelLeftGroup);
            if (leftItem != null && !joinedItems.Contains(leftItem))
            {
                currentLeftItem = leftItem;
                currentLine = Instantiate(LinePrefab);
                currentLine.gameObject.tag = "Line";
                currentLine.SetPosition(0, leftItem.position);
                currentLine.SetPosition(1, leftItem.position);
            }
        }

        if (currentLine == null)
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Transform rightItem = GetItemUnderPointer(PanelRightGroup);
            if (rightItem != null && rightItem.name == currentLeftItem.name)
            {
                currentLine.SetPosition(1, rightItem.position);
                joinedItems.Add(currentLeftItem);
            }
            else
            {
                Destroy(currentLine.gameObject);
            }
            currentLine = null;
            currentLeftItem = null;

            if (AllJoined())
            {
                isFinished = true;
                NotificationCenter.DefaultCenter().PostNotification(this, FinishMethod);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 pointer = GetPointerPosition();
            currentLine.SetPosition(1, new Vector3(pointer.x, pointer.y, currentLeftItem.position.z));
        }
    }

    private Vector3 GetPointerPosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    // The direct child of group whose collider (on it or below it) is under the pointer.
    private Transform GetItemUnderPointer(GameObject group)
    {
        RaycastHit2D hit = Physics2D.Raycast(GetPointerPosition(), Vector2.zero);
        if (hit.collider == null)
        {
            return null;
        }
        for (Transform t = hit.collider.transform; t != null; t = t.parent)
        {
            if (t.parent == group.transform)
            {
                return t;
            }
        }
        return null;
    }

    private bool AllJoined()
    {
        Transform left = PanelLeftGroup.transform;
        for (int i = 0; i < left.childCount; i++)
        {
            if (!joinedItems.Contains(left.GetChild(i)))
            {
                return false;
            }
        }
        return true;
    }
}
