/*
 * Moves a knife that cuts when it is dragged downward. "Knife_FirstTimeMove" glides it to
 * CutPoses[0] and enables cutting. While the mouse is held, the pressed knife follows only
 * downward pointer motion. After release, a knife within DistanceMin of the current pose snaps
 * back, while one dragged farther cuts: it spawns a slice, posts "TomatoCut_Cut" with the index
 * and moves on to the next pose. After the last pose it returns home and posts
 * "PizzaCutManager_CreateNext".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PizzaKnife : MonoBehaviour {
    public Vector3[] CutPoses;
    public GameObject[] FoodSlice;

    public AudioClip ClipCut;

    public AudioClip ClipEffect;

    public Sprite Sprite1;
    public Sprite Sprite2;

    Vector3 OriginalPos;

    void Start() {
        // StartLastTimeMove returns the knife to this position after the final cut.
        OriginalPos = gameObject.transform.position;
    }

    public float DistanceMin = 4f;

    bool isMouseDown;
    string whowasclicked;
    Vector3 lastMousePosition;

    bool canCut;
    int currentCutIndex;

    void Update() {
        if (!canCut) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            foreach (RaycastHit2D hit in hits) {
                // Takes the first hit whose name contains "knife". The object moved below is
                // whatever GameObject.Find returns for that name.
                if (hit.collider != null && hit.collider.name.ToLower().Contains("knife")) {
                    isMouseDown = true;
                    whowasclicked = hit.collider.name;
                    break;
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && isMouseDown) {
            isMouseDown = false;
            // Vector3.zero means there is no previous pointer sample, so the first held frame only
            // records a position.
            lastMousePosition = Vector3.zero;
        }
        if (isMouseDown) {
            if (lastMousePosition != Vector3.zero) {
                Vector3 moveOffset3D = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                float moveOffsetY3D = moveOffset3D.y;
                Vector3 moveOffsetFinal3D = new Vector3(0, moveOffsetY3D, 0);
                // Upward motion is ignored and lastMousePosition is kept, so the knife tracks the
                // pointer's lowest point. Example: recorded at y 2, rising to 3 moves nothing, and
                // then dropping to 1.5 moves the knife down by 0.5.
                if (moveOffsetY3D > 0) {
                    return;
                }
                GameObject.Find(whowasclicked).transform.position = GameObject.Find(whowasclicked).transform.position + moveOffsetFinal3D;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        } else {
            // Runs on every frame the mouse is up while cutting is enabled, not only on release.
            Vector3 posCurrent = CutPoses[currentCutIndex];
            Vector3 posKnife = gameObject.transform.position;
            float Distance = Vector3.Distance(posCurrent, posKnife);
            Debug.Log(Distance);
            // With DistanceMin 4, a knife released 3 units from the pose snaps back for another
            // try, while 5 units counts as a cut.
            if (Distance < DistanceMin) {
                gameObject.transform.position = CutPoses[currentCutIndex];
            } else {
                SoundManager.instance.PlaySingle(ClipCut);
                canCut = false;
                GameObject go = Instantiate(FoodSlice[currentCutIndex]);
                go.name = go.name.Replace("(Clone)", string.Empty);
                if (currentCutIndex == CutPoses.Length - 1) {
                    // The last pose spawns one extra slice, so FoodSlice needs CutPoses.Length + 1
                    // entries.
                    GameObject go1 = Instantiate(FoodSlice[currentCutIndex + 1]);
                    go1.name = go1.name.Replace("(Clone)", string.Empty);
                    NotificationCenter.DefaultCenter().PostNotification(this, "TomatoCut_Cut", currentCutIndex);
                    StartCoroutine(StartLastTimeMove());
                } else {
                    // The knife is parked at the pose it just cut and the index then advances. The
                    // next frame measures from here to the following pose, so that pose must be
                    // within DistanceMin to be snapped to rather than counted as another cut.
                    gameObject.transform.position = CutPoses[currentCutIndex];
                    canCut = true;
                    NotificationCenter.DefaultCenter().PostNotification(this, "TomatoCut_Cut", currentCutIndex);
                    currentCutIndex++;
                }

            }
        }
    }

    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "Knife_FirstTimeMove");
    }

    /// <summary>
    /// Registered in Awake. Starts the glide to the first cut pose.
    /// </summary>
    void Knife_FirstTimeMove() {
        StartCoroutine(StartFirstTimeMove());
    }

    IEnumerator StartFirstTimeMove() {
        bool isExecuted = false;

        // MoveTowards lands exactly on the target, so the loop ends; at 30 units per second, a
        // 6-unit trip takes 0.2 s. yield return 0 waits one frame per step.
        while (this.gameObject.transform.localPosition != CutPoses[0]) {
            this.gameObject.transform.localPosition = Vector3.MoveTowards(this.gameObject.transform.localPosition, CutPoses[0], 30 * Time.deltaTime);
            float distance = Vector3.Distance(this.gameObject.transform.localPosition, CutPoses[0]);
            if (distance <= 0.1 && !isExecuted) {
                isExecuted = true;
            }
            yield return 0;
        }
        // Until canCut is set here, Update returns immediately.
        this.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite2;
        canCut = true;
    }

    IEnumerator StartLastTimeMove() {
        bool isExecuted = false;

        while (this.gameObject.transform.localPosition != OriginalPos) {
            this.gameObject.transform.localPosition = Vector3.MoveTowards(this.gameObject.transform.localPosition, OriginalPos, 30 * Time.deltaTime);
            float distance = Vector3.Distance(this.gameObject.transform.localPosition, OriginalPos);
            if (distance <= 0.1 && !isExecuted) {
                isExecuted = true;
            }
            yield return 0;
        }
        this.gameObject.GetComponent<SpriteRenderer>().sprite = Sprite1;
        canCut = false;
        // The one-second pause comes before the manager's next step, which itself clears
        // "Ingrediant" objects and waits another second.
        yield return new WaitForSeconds(1);
        NotificationCenter.DefaultCenter().PostNotification(this, "PizzaCutManager_CreateNext");
    }

}
