/*
 * Lets the player drag an ingredient onto a target point and scores how close it lands. A click on
 * a collider tagged "Ingrediant" stores that collider's name in every instance, and only the
 * instance with that name follows the mouse. On release it either snaps back or, within
 * MinDistance, records its choice and attaches to BurgerDecorating. It then posts its next-step
 * message, and posts "DragIngrediant_DisableMe" with its StepType, which disables every instance
 * of that step type.
 */
using UnityEngine;

public class DragIngrediant : MonoBehaviour 
{
    /// <summary>
    /// Not assigned in this class, so it must be set from outside. A drop that misses the target
    /// snaps back here.
    /// </summary>
    public Vector3 OriginalPosition;
    public Sprite DragingSprite;
    public float OriginalSizeFloat = 1;
    public GameObject TargetPoint;
    public GameObject BurgerDecorating;
    public string NextStepMethod = "DecorationBoard_UpdateStep";
    public int StepType = 0;
    public int Choise = 0;
    public bool isCheese;
    public AudioClip ClipDou;
    public float MinDistance = 0.5f;

    private Vector3 originalSize;
    private Sprite originalSprite;
    private bool isMouseDown = false;
    private string whowasclicked;
    private Vector3 lastMousePosition = Vector3.zero;
    /// <summary>
    /// Only ever set to 0, so while dragging a star update is posted on every frame that the count
    /// is nonzero.
    /// </summary>
    private int lastStar = 0;
    // Use this for initialization

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "DragIngrediant_DisableMe");
    }

    void DragIngrediant_DisableMe(Notification noti)
    {
        // The data is the StepType of the ingredient just placed. Every instance with that
        // StepType stops updating.
        int step = (int)noti.data;
        if (step == StepType)
        {
            enabled = false;
        }
    }

    void Start()
    {
        originalSize = gameObject.transform.localScale;
        originalSprite = gameObject.GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Every instance runs this ray test and stores the same hit name. The name check below
            // then lets only the touched object react.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.tag.Contains("Ingrediant"))
            {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }

        }

        // Before any click, whowasclicked is null, so the instance returns here and runs neither
        // the snap-back nor the placement logic.
        if (whowasclicked != gameObject.name)
            return;


        if (Input.GetMouseButtonUp(0) && isMouseDown)
        {
            isMouseDown = false;
            lastMousePosition = Vector3.zero;
        }

        if (isMouseDown)
        {

            // Vector3.zero marks the first drag frame. Adding the world-space offset between
            // frames keeps the grab point under the cursor instead of jumping.
            if (lastMousePosition != Vector3.zero)
            {
                Vector3 offset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                Vector3 tempPos = GameObject.Find(whowasclicked).transform.position + offset;
                GameObject.Find(whowasclicked).transform.position = new Vector3(tempPos.x, tempPos.y, tempPos.z);
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            gameObject.GetComponent<SpriteRenderer>().sprite = DragingSprite;
            transform.localScale = new Vector3(OriginalSizeFloat, OriginalSizeFloat, OriginalSizeFloat);

            float distance = Vector2.Distance(transform.position, TargetPoint.transform.position);
            int stars = GetStars(distance);

            TargetPoint.GetComponent<SpriteRenderer>().enabled = true;

            if (stars != lastStar)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "UI_Stars_UpdateStar", stars);
            }

        }
        else
        {


            TargetPoint.GetComponent<SpriteRenderer>().enabled = false;

            float distance = Vector2.Distance(transform.position, TargetPoint.transform.position);
            // With MinDistance 0.5, a release 0.6 away snaps back, while one 0.3 away places the
            // ingredient.
            if (distance > MinDistance)
            {
                if (transform.position != OriginalPosition)
                {
                    transform.position = OriginalPosition;
                    transform.localScale = originalSize;
                    gameObject.GetComponent<SpriteRenderer>().sprite = originalSprite;
                }

                lastStar = 0;
                NotificationCenter.DefaultCenter().PostNotification(this, "UI_Stars_HideCanvas");
            }
            else
            {
                SoundManager.instance.PlaySingle(ClipDou);
                SetChoices();
                CaculateStars(distance);
                lastStar = 0;
                // Reparenting keeps the ingredient with BurgerDecorating. Setting enabled to false
                // stops Update, so the ingredient stays placed.
                gameObject.transform.parent = BurgerDecorating.transform;
                NotificationCenter.DefaultCenter().PostNotification(this, "UI_Stars_HideCanvas");
                NotificationCenter.DefaultCenter().PostNotification(this, NextStepMethod);
                NotificationCenter.DefaultCenter().PostNotification(this, "DragIngrediant_DisableMe", StepType);
                enabled = false;
            }
        }
    }

    /// <summary>
    /// Maps distance to 0–5 stars in bands of one fifth of MinDistance. With MinDistance 0.5, a
    /// distance of 0.45 gives 1, 0.25 gives 3 and 0.05 gives 5. Exactly 0, or anything above 0.5,
    /// gives 0.
    /// </summary>
    int GetStars(float distance)
    {
        int starCount = 0;
        if (distance <= MinDistance && distance > MinDistance * 0.8f)
        {
            starCount = 1;
        }
        else if (distance <= MinDistance * 0.8f && distance > MinDistance * 0.6f)
        {
            starCount = 2;
        }
        else if (distance <= MinDistance * 0.6f && distance > MinDistance * 0.4f)
        {
            starCount = 3;
        }
        else if (distance <= MinDistance * 0.4f && distance > MinDistance * 0.2f)
        {
            starCount = 4;
        }
        else if (distance <= MinDistance * 0.2f && distance > 0)
        {
            starCount = 5;
        }

        return starCount;
    }

    /// <summary>
    /// Step types 1–3 each write to their own GameData2 slot; any other step type records nothing.
    /// </summary>
    void SetChoices()
    {
        if (StepType == 1)
        {
            GameData2.Step1Choice = Choise;
        }
        else if (StepType == 2)
        {
            GameData2.Step2Choice = Choise;
        }
        else if (StepType == 3)
        {
            GameData2.Step3Choice = Choise;
        }
    }

    void CaculateStars(float distance)
    {

        int starCount = GetStars(distance);
        if (!isCheese)
        {
            
        }
    }
}
