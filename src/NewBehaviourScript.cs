/*
 * Each frame, pins the two ends of this object's LineRenderer to the current positions of f and f1
 * so the line follows them.
 */
using DG.Tweening;
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    LineRenderer l;
    public GameObject f,f1;
    // Start is called before the first frame update
    void Start()
    {
        l = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
      l.SetPosition(0,f.transform.position);
        l.SetPosition(1, f1.transform.position);
    }
}
