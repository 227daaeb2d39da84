/*
 * Counts finished berry picks and ends the stage once BerryCount of them have arrived. It times
 * the stage from the first frame and freezes the clock at the last pick. After one more second it
 * removes the stick, shows particles and a score popup and posts "UI_Heart_UpdateHeart". Two
 * seconds after that, ShowNext posts "SM_LoadNextStage".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BerryManager : MonoBehaviour {
    public int BerryCount;
    int count;
    public GameObject ParticleFinish;
    public GameObject StrawberryStick;
    public GameObject AddScore2;

    public AudioClip ClipPick;
    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "BerryManager_PickFinish");
    }


    /// <summary>
    /// Runs for each pick notification registered in Awake. The test is &gt;=, so a BerryCount of 0
    /// or less ends the stage on the first pick.
    /// </summary>
    void BerryManager_PickFinish() {
        count++;
        if (count >= BerryCount) {
            StartCoroutine(StartSmoke());
        }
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

    void Start() {
        SoundManager.instance.PlaySingle(ClipPick);
    }

    IEnumerator StartSmoke() {
        // Freezing secondsPassed here makes the score reflect the time up to the final pick, not
        // the one-second wait below.
        pause = true;
        yield return new WaitForSeconds(1);
        Destroy(StrawberryStick);
        Instantiate(ParticleFinish, this.gameObject.transform.position, Quaternion.identity);
        int tempScore = GetScore();

        GameObject addScore2 = Instantiate(AddScore2);
        addScore2.GetComponent<AddScore3>().SetScore(tempScore);
        NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");
        // The two-second wait runs in its own coroutine, so the heart update above is posted
        // before the stage change.
        StartCoroutine(ShowNext());
    }

    IEnumerator ShowNext() {
        yield return new WaitForSeconds(2);
        NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");
    }

    /// <summary>
    /// Maps elapsed seconds to a score from 5 down to 1 in bands across MinSeconds..MaxSeconds,
    /// split at 33% and 66% of the span. With 15 and 23, the edges are 15, 17.64, 20.28 and 23, so
    /// 18 seconds gives 3 and anything past 23 gives 1. The result replaces GameData2.Stage1Score.
    /// </summary>
    int GetScore() {
        if (secondsPassed <= MinSeconds) {
            GameData2.Stage1Score = 5;
            return GameData2.Stage1Score;
        }
        if (secondsPassed > MinSeconds && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 0.33f) {
            GameData2.Stage1Score = 4;
            return GameData2.Stage1Score;
        }
        else if (secondsPassed > MinSeconds + (MaxSeconds - MinSeconds) * 0.33f && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 0.66f) {
            GameData2.Stage1Score = 3;
            return GameData2.Stage1Score;

        }
        else if (secondsPassed > MinSeconds + (MaxSeconds - MinSeconds) * 0.66f && secondsPassed <= MinSeconds + (MaxSeconds - MinSeconds) * 1f) {
            GameData2.Stage1Score = 2;
            return GameData2.Stage1Score;
        }
        else {
            GameData2.Stage1Score = 1;
            return GameData2.Stage1Score;
        }
    }
}
