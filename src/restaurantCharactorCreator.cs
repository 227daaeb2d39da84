/*
 * Spawns a walking customer toward a chosen table. CreateAWalking stores the target x and the
 * table, then Spawn flips the walker, sets its speed by table and checks each frame until it is
 * within 0.5 of the target. There the walker is destroyed and CreateAnimalSitting runs. isExist,
 * set by the CharactorCreator_RefreshIsExist notification, blocks a new walk while a customer
 * already exists.
 */
using UnityEngine;
using System.Collections;

public class restaurantCharactorCreator : MonoBehaviour {

	public Rigidbody2D[] walkingToCreate;
	public GameObject[] animalToCreate;
	public GameObject[] animalSittingToCreate;
	private GameObject sittingToCreate;
    private GameObject currentAnimal;
    private Rigidbody2D currentWalking;
    private float endPosX;
    private bool isExist;
    private string tableName = "Left";


	// Use this for initialization
	void Awake () {
		CreateanAnimal();
        NotificationCenter.DefaultCenter().AddObserver(this, "CharactorCreator_RefreshIsExist");
	}
	
	void Start () {
	}


    /// <summary>
    /// The notification data must be a boxed bool, and anything else throws on the cast.
    /// </summary>
    void CharactorCreator_RefreshIsExist(Notification noti)
    {
        isExist = (bool)noti.data;
    }


	// 创建角色
	void CreateanAnimal()
	{
		currentAnimal.GetComponent<Animator>().SetTrigger("WantaTable");
		
	
	}

    public void CreateAWalking(float _endPosX,string _tableName)
    {
        if (isExist)
            return;
        endPosX = _endPosX;
        tableName = _tableName;
        // The coroutine is started by name, so it must keep the name Spawn.
        StartCoroutine("Spawn");
    }

	public void CreateAnimalSitting()
	{

		Vector3 chairPosition = GameObject.Find(tableName).transform.Find("chairRight").position;
		
		Vector3 sittingPosition = new Vector3(chairPosition.x,chairPosition.y+0.7f,chairPosition.z);

    }


    IEnumerator Spawn()
    {
        if (currentAnimal != null)
        {
            Destroy(currentAnimal);
        }

        //【步骤2】让客人反方向行走
        Vector3 scale = currentWalking.transform.localScale;
        scale.x *= -1;
        currentWalking.transform.localScale = scale;

        float speed = getSpeed(tableName);
        currentWalking.velocity = new Vector2(speed, 0f);

        // The loop ends when currentWalking becomes null; Unity's destroyed-object check makes it
        // compare equal to null from the frame after Destroy.
        while (currentWalking != null)
        {
            // 让客人行走桌边后销毁并创建
            if (Mathf.Abs(currentWalking.transform.position.x - endPosX) <= 0.5f)
            {
                Destroy(currentWalking.gameObject);
                CreateAnimalSitting();
            }

            yield return null;

        }

    }


    /// <summary>
    /// Matches the table name without regard to case: Left gives 2, Middle 4, and Right or anything
    /// else 6. So a table named TableLeft gets a walk of 2 units a second.
    /// </summary>
    float getSpeed(string tableName)
    {
        if (tableName.ToLower().Contains("left"))
            return 2f;
        if (tableName.ToLower().Contains("middle"))
            return 4f;
        if (tableName.ToLower().Contains("right"))
            return 6f;
        return 6f;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
