/*
 * Runs the stages of a juice or ice-cream kitchen. The stages sit side by side, 19.2 units apart
 * (one screen at orthographic size 5.4, 16:9), so stage n is at x = 19.2 * (n - 1). Building a
 * stage moves the camera there and creates that stage's prefabs, named without "(Clone)" because
 * scripts Find them by name. SM_LoadNextStage destroys the current stage's objects and builds the
 * next one; SM_LoadCurrentStage reloads the kitchen (over-blended juice), which rebuilds the same
 * stage; SM_GoToDrink loads the restaurant scene. The heart update of a finished stage is posted
 * before SM_LoadNextStage, so it still sees the finishing stage's index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageManager : MonoBehaviour
{
    public GameObject[] Stage1Objects;
    public GameObject[] Stage2Objects;
    public GameObject[] Stage3Objects;
    public GameObject[] Stage4Objects;
    // Juice only: one entry per CurrentOrderID, "A|B" Resources prefab names replacing Stage1Objects.
    public string[] Stage1OrderObjectNames;
    public string NextScene;

    private const float StageWidth = 19.2f;

    private List<GameObject> stageObjects = new List<GameObject>();
    private bool isReloading;
    private bool isLeaving;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SM_LoadNextStage");
        NotificationCenter.DefaultCenter().AddObserver(this, "SM_LoadCurrentStage");
        NotificationCenter.DefaultCenter().AddObserver(this, "SM_GoToDrink");
    }

    void Start()
    {
        BuildStage(GameData2.CurrentStageIndex);
    }

    void SM_LoadNextStage()
    {
        foreach (GameObject go in stageObjects)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        stageObjects.Clear();

        GameData2.CurrentStageIndex++;
        BuildStage(GameData2.CurrentStageIndex);
    }

    // Posted every frame while the blender button stays held, so it acts once.
    void SM_LoadCurrentStage()
    {
        if (isReloading)
        {
            return;
        }
        isReloading = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void SM_GoToDrink()
    {
        if (isLeaving)
        {
            return;
        }
        isLeaving = true;
        SceneManager.LoadScene(NextScene);
    }

    private void BuildStage(int stage)
    {
        Camera mainCamera = Camera.main;
        Vector3 pos = mainCamera.transform.position;
        mainCamera.transform.position = new Vector3(StageWidth * (stage - 1), pos.y, pos.z);

        string orderObjects = string.Empty;
        if (stage == 1 && GameData2.CurrentOrderID < Stage1OrderObjectNames.Length)
        {
            orderObjects = Stage1OrderObjectNames[GameData2.CurrentOrderID];
        }

        if (!string.IsNullOrEmpty(orderObjects))
        {
            foreach (string objectName in orderObjects.Split('|'))
            {
                CreateStageObject(Resources.Load(objectName) as GameObject);
            }
            return;
        }

        GameObject[] picked = null;
        if (stage == 1) { picked = Stage1Objects; }
        else if (stage == 2) { picked = Stage2Objects; }
        else if (stage == 3) { picked = Stage3Objects; }
        else if (stage == 4) { picked = Stage4Objects; }

        if (picked == null)
        {
            return;
        }
        for (int i = 0; i < picked.Length; i++)
        {
            CreateStageObject(picked[i]);
        }
    }

    private void CreateStageObject(GameObject prefab)
    {
        GameObject item = Instantiate(prefab);
        item.name = item.name.Replace("(Clone)", "");
        stageObjects.Add(item);
    }
}
