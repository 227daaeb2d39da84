/*
 * Does the same pick counting and timing as BerryManager, for a round that repeats. Start bumps
 * GameData2.IceCreamSliceStep. At the final pick the 1 to 5 score is added to
 * GameData2.Stage1Score rather than replacing it. After the score popup, it waits two seconds and
 * posts "IceCreamStep1Manager_Create" instead of loading the next stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BerryManager2 : MonoBehaviour {
    public int BerryCount;
    int count;
    public GameObject ParticleFinish;
    public GameObject StrawberryStick;
    public GameObject AddScore2;

    public AudioClip ClipPick;
    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "BerryManager_PickFinish");
    }

    void Start() {
        GameData2.IceCreamSliceStep++;
        SoundManager.instance.PlayLongEffect(ClipPick);
    }

    float secondsPassed;
    public float MinSeconds = 15;
    public float MaxSeconds = 23;
    bool pause;
    void Update() {
        if (!pause) {
            secondsPassed += Time.deltaTime;
        }
    }


    /// <summary>
    /// Called for each "BerryManager_PickFinish" post. Reaching BerryCount starts the end sequence.
    /// </summary>
    void BerryManager_PickFinish() {
        count++;
        if (count >= BerryCount) {
            StartCoroutine(StartSmoke());
        }
    }

    IEnumerator StartSmoke() {
        // Stops the clock at the final pick, so the one- and two-second waits below do not lower
        // the score.
        pause = true;
        yield return new WaitForSeconds(1);
        Destroy(StrawberryStick);
        Instantiate(ParticleFinish, this.gameObject.transform.position, Quaternion.identity);
        int tempScore = GetScore();

        GameObject addScore2 = Instantiate(AddScore2);
        addScore2.GetComponent<AddScore3>().SetScore(tempScore);
        yield return new WaitForSeconds(2);
        NotificationCenter.DefaultCenter().PostNotification(this, "IceCreamStep1Manager_Create");
    }

    /// <summary>
    /// Uses the same bands as BerryManager: with MinSeconds 15 and MaxSeconds 23, 16 seconds scores
    /// 4. Because the score is added, two rounds scoring 4 and 5 raise Stage1Score by 9 in total.
    /// </summary>
    int GetScore() {
        int stage1Score = 0;
        if (secondsPassed <= MinSeconds) {
            stage1Score = 5;
        } else if (secondsPassed > MinSeconds && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 0.33f) {
            stage1Score = 4;
        } else if (secondsPassed > MinSeconds + (MaxSeconds - MinSeconds) * 0.33f && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 0.66f) {
            stage1Score = 3;
        } else if (secondsPassed > MinSeconds + (MaxSeconds - MinSeconds) * 0.66f && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 1f) {
            stage1Score = 2;
        } else {
            stage1Score = 1;
        }
        GameData2.Stage1Score += stage1Score;
        Debug.Log("GameData2.Stage1Score" + GameData2.Stage1Score);
        return stage1Score;
    }
}
