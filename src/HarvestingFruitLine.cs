using UnityEngine;

public class HarvestingFruitLine : MonoBehaviour
{
    private LineRenderer line;
    public GameObject f;
    public GameObject f1;


    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        line.SetPosition(0, f.transform.position);
        line.SetPosition(1, f1.transform.position);
    }
}
