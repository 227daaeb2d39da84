/*
 * Each frame, pins the two ends of this object's LineRenderer to the current positions of f and f1
 * so the line follows them.
 */
using DG.Tweening;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    LineRenderer line;
    public GameObject f,f1;
    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
      line.SetPosition(0,f.transform.position);
        line.SetPosition(1, f1.transform.position);
    }
}
