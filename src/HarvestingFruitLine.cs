using UnityEngine;

public class HarvestingFruitLine : MonoBehaviour
{
    private LineRenderer l;
    public GameObject f;
    public GameObject f1;


    // Start is called before the first frame update
    void Start()
    {
        l = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        l.SetPosition(0, f.transform.position);
        l.SetPosition(1, f1.transform.position);
    }
}
