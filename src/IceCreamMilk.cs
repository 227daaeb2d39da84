/*
 * Lets the player drag the milk onto the ice cream machine, then pours it over PourTime seconds
 * before moving on to the cup stage. Dragging and the drop decision use Enter and Leave
 * notifications for overlap. AfterRotate starts the milk particles and the StartPour coroutine.
 * StartPour scrolls the milk texture, spawns the cup prefab and enables the machine's
 * IceCreamMachineHandle, so handle pulls become possible only after pouring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IceCreamMilk : MonoBehaviour
{
    public string MachineName = "IceCreamMachine";
    public string MilkName = "MilkInMachine";
    public string IceCreamCupName = "IceCreamCup";
    public float PourTime = 3;
    public Vector3 destPose;
    public AudioClip ClipDoDoDo;
    public GameObject ParticleMilk;
    public AudioClip ClipPourMilk;
    private GameObject machinePour;
    private GameObject milkInMachine;

    private float zIndexReleased;
    private float zIndexClicked = -8f;
    private Vector3 originalPos;
    private Vector3 lastMousePosition = Vector3.zero;
    private Vector3 originalPosition = Vector3.zero;
    private bool isMouseDown = false;
    private bool isCollided = false;
    private string whowasclicked;

    private bool IsTrigger = false;

    // Use this for initialization
    void Start()
    {
        originalPos = this.gameObject.transform.position;
        zIndexReleased = originalPos.z;
        originalPosition = originalPos;
        machinePour = GameObject.Find(MachineName);
        milkInMachine = GameObject.Find(MilkName);

        NotificationCenter.DefaultCenter().AddObserver(this, "Enter");
        NotificationCenter.DefaultCenter().AddObserver(this, "Leave");

        SoundManager.instance.PlayLongEffect(ClipPourMilk);
    }
    void Enter()
    {
        isCollided = true;
    }
    void Leave()
    {
        isCollided = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null)
            {
                if (hit.collider.tag.Contains("Ingrediant"))
                {

                    isMouseDown = true;
                    whowasclicked = hit.collider.name;
                }
            }
        }
        // Only the object whose name matches the last clicked Ingrediant collider goes on; before
        // any click nothing happens.
        if (whowasclicked != this.gameObject.name)
        {
            return;
        }


        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;

            lastMousePosition = Vector3.zero;
        }

        if (isMouseDown)
        {
            // Zero marks the first drag frame, which only records the cursor's world point.
            if (lastMousePosition != Vector3.zero)
            {

                Vector3 changedCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                Vector3 destCoord = GameObject.Find(whowasclicked).transform.position + changedCoord;
                GameObject.Find(whowasclicked).transform.position = new Vector3(destCoord.x, destCoord.y, zIndexClicked);

            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        else
        {   
            if (!isCollided) {
                print ("进入not collided");
                if (this.transform.position != originalPosition)
                {
                    this.transform.position = originalPosition;
                }

            }
            else if (!IsTrigger) {

                print("碰到了");
                this.gameObject.transform.position = destPose;
                this.gameObject.GetComponent<Animator>().SetTrigger("Rotate");
                // IsTrigger keeps the accepted drop from firing Rotate again.
                IsTrigger = true;
            }
        }
    }
    public void AfterRotate()
    {
        SoundManager.instance.PlaySingle(ClipDoDoDo);
        // The particle system is started on the existing ParticleMilk object rather than on a new
        // instance.
        ParticleMilk.GetComponent<ParticleSystem>().Play();
        StartCoroutine(StartPour());
    }
    IEnumerator StartPour()
    {
        float timePassed = 0;
        while (timePassed <= PourTime)
        {
            timePassed = timePassed + Time.deltaTime;
            // percentage runs from 0 to just over 1, so the _MainTex3 Y offset moves from 1 to
            // about 0. At 1.5 s of a 3 s pour it is 0.5.
            float percentage = timePassed / PourTime;
            milkInMachine.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset("_MainTex3", new Vector2(0, 1 - percentage));
            yield return null;
        }
        GameObject go = (GameObject)Instantiate(Resources.Load(IceCreamCupName));
        // The cup keeps its prefab name without (Clone), so IceCreamMachineHandle can find it with
        // GameObject.Find using the same IceCreamCup name.
        go.name = go.name.Replace("(Clone)", string.Empty);

        // Enabling the handle here lets the machine take swipes from this point on.
        machinePour.GetComponent<IceCreamMachineHandle>().enabled = true;
        Destroy(this.gameObject);
    }
}
