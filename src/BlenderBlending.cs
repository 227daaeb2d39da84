/*
 * Runs a hold-to-blend minigame. Pressing the collider whose name contains "BlenderButton" and
 * matches this object's name starts blending. While the button is held, timePassed climbs toward
 * BlendTotalTime, filling the UI mask and moving the juice shader offsets and bubbles; on release
 * it drains. Releasing with timePassed between BestTimeMin and BestTimeMax scores from
 * timeTotalPassed and posts "SM_LoadNextStage". Holding on to BlendTotalTime instead shakes the
 * blender, blasts it, clears ingredients and posts "SM_LoadCurrentStage".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlenderBlending : MonoBehaviour {

    public float ShaderWaveMinX;
    public float ShaderWaveMaxX = 0.48f;
    public float ShaderWaveMinY = 0.2f;
    public float ShaderWaveMaxY = 0.6f;

    public float ShaderStaticMinY;
    public float ShaderStaticMaxY = 0.8f;

    public float BubbleMinY;
    public float BubbleMaxY = 2.1f;

    public float BlendTotalTime = 10;
    public float BestTimeMin = 6.5f;
    public float BestTimeMax = 8;

    public GameObject UI_TimeBar;
    public GameObject JuiceWave;
    public GameObject JuiceStatic;
    public Texture2D[] FloatingWaveTextures;
    public Texture2D[] StaticTextures;

    public GameObject SparkleParticle;
    public GameObject BubbleParticle;
    public GameObject SplashParticle;
    public GameObject ExplosionParticle;
    public GameObject SparkParticle;

    public GameObject WaterPiece;

    public float XFloatSpeed = 50;

    public GameObject AddScore2;

    public GameObject HandLoose;

    public AudioClip ClipBlast;

    public AudioClip ClipPressButton;
    bool HandLooseShowed;

    public string UI_BlenderMask = "UI_BlenderPercentage_Mask";

    GameObject ui_BlenderMask;

    public GameObject Blender;

    public AudioClip ClipFinish;

    public AudioClip ClipBlending10;

    public string FruitePieceName = "FruitePiece";

    void Awake() {
        NotificationCenter.DefaultCenter().AddObserver(this, "Fork_EnableClick");
    }

    void Start() {
        ui_BlenderMask = GameObject.Find(UI_BlenderMask);
        // Both textures are chosen by GameData2.CurrentOrderID, so each texture array needs an
        // entry for every order id in use.
        JuiceWave.GetComponent<SpriteRenderer>().materials[0].SetTexture("_MainTex3", FloatingWaveTextures[GameData2.CurrentOrderID]);
        JuiceStatic.GetComponent<SpriteRenderer>().materials[0].SetTexture("_MainTex3", StaticTextures[GameData2.CurrentOrderID]);
        // Shaking moves the blender away from this position, and it is put back here whenever
        // shaking stops.
        originaldBlenderPos = Blender.transform.position;
        SoundManager.instance.PlayLongEffect(ClipPressButton);
    }

    /// <summary>
    /// Registered in Awake. Besides enabling clicks, it posts a tips message with the position (0,
    /// -4, -4).
    /// </summary>
    public void Fork_EnableClick() {
        NotificationCenter.DefaultCenter().PostNotification(this, "ClickTips_ShowTips", new Vector3(0, -4f, -4f));
        canClick = true;
    }

    bool isMouseDown;
    string whowasclicked;

    float timePassed;
    float timeTotalPassed;

    public float shakeAmount = 0.2f;
    bool canShake;
    bool isParticleExcuted;

    bool canClick = true;

    Vector3 originaldBlenderPos;

    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.name.Contains("BlenderButton")) {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        // Until this object has been pressed once, whowasclicked is null and Update returns here,
        // so the drain, the success check and the shake logic do not run.
        if (whowasclicked != this.gameObject.name) {
            return;
        }

        if (Input.GetMouseButtonUp(0) && isMouseDown) {
            isMouseDown = false;
        }
        if (isMouseDown) {
            if (isMouseDown && canClick) {
                // Runs on the first held frame of each press, because release clears
                // isParticleExcuted. It starts the blend sound, removes the fruit piece found by
                // FruitePieceName and swaps the static juice for the moving wave.
                if (!isParticleExcuted) {

                    SoundManager.instance.PlaySingle(ClipBlending10);
                    fruitePiece = GameObject.Find(FruitePieceName);
                    if (fruitePiece != null) {
                        Destroy(fruitePiece);
                    }
                    WaterPiece.GetComponent<SpriteRenderer>().enabled = false;
                    isParticleExcuted = true;
                    SparkleParticle.GetComponent<ParticleSystem>().Play();
                    BubbleParticle.GetComponent<ParticleSystem>().Play();
                    JuiceWave.GetComponent<SpriteRenderer>().enabled = true;
                    JuiceStatic.GetComponent<SpriteRenderer>().enabled = false;
                }
                // Adding only while at or below BlendTotalTime lets timePassed overshoot by one
                // frame's delta, which the blast check below picks up.
                if (timePassed <= BlendTotalTime) {
                    timePassed += Time.deltaTime;
                }
                // timeTotalPassed never drains, so it counts every held second across all presses;
                // calculateScore uses it.
                timeTotalPassed += Time.deltaTime;
                //time从0到10，y从某个值到另外的值
                ui_BlenderMask.GetComponent<UnityEngine.UI.Image>().fillAmount = (timePassed) / (BlendTotalTime);
                // progress reaches 1 at BestTimeMax, not at BlendTotalTime. At 4 s with the
                // defaults, progress is 0.5, giving wave Y 0.6 - 0.5 * 0.4 = 0.4, static Y 0.8 -
                // 0.5 * 0.8 = 0.4 and bubble Y 1.05. Past 8 s the offsets keep moving beyond their
                // minimums.
                float progress = timePassed / BestTimeMax;
                float thisY = ShaderWaveMaxY - progress * (ShaderWaveMaxY - ShaderWaveMinY);
                float staticY = ShaderStaticMaxY - progress * (ShaderStaticMaxY - ShaderStaticMinY);

                float BubbleY = progress * (BubbleMaxY - BubbleMinY);

                // Keeps the wave's horizontal offset inside ShaderWaveMinX..ShaderWaveMaxX: going
                // past the max jumps to the min, and going below the min jumps to the max.
                nowX += ShaderWaveMinX + Time.deltaTime * XFloatSpeed;
                if (nowX < ShaderWaveMinX) {
                    nowX = ShaderWaveMaxX;
                }
                else if (nowX > ShaderWaveMaxX) {
                    nowX = ShaderWaveMinX;
                }
                JuiceWave.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset("_MainTex3", new Vector2(nowX, thisY));
                JuiceStatic.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset("_MainTex3", new Vector2(0, staticY));
                BubbleParticle.transform.localPosition = new Vector3(BubbleParticle.transform.localPosition.x
                    , BubbleY, BubbleParticle.transform.localPosition.z);
            }
        }

        else {

            // Runs on every frame the button is not held, so the sound is stopped and the bar
            // drains at one second per second.
            SoundManager.instance.StopSingle();
            isParticleExcuted = false;
            if (timePassed > 0) {
                timePassed -= Time.deltaTime;
            }
            ui_BlenderMask.GetComponent<UnityEngine.UI.Image>().fillAmount = (timePassed) / (BlendTotalTime);
            SparkleParticle.GetComponent<ParticleSystem>().Stop();
            BubbleParticle.GetComponent<ParticleSystem>().Stop();
            JuiceWave.GetComponent<SpriteRenderer>().enabled = false;
            JuiceStatic.GetComponent<SpriteRenderer>().enabled = true;
            // Checked on every released frame, so it also fires when a timePassed above
            // BestTimeMax drains down into the window.
            if (timePassed >= BestTimeMin && timePassed <= BestTimeMax) {
                int tempScore = calculateScore();
                GameObject go = Instantiate(AddScore2, this.gameObject.transform.position, Quaternion.identity);
                go.GetComponent<AddScore3>().SetScore(tempScore);
                SoundManager.instance.PlaySingle(ClipFinish);
                NotificationCenter.DefaultCenter().PostNotification(this, "UI_Heart_UpdateHeart");
                // The Canvas holding the bar is expected on the mask's grandparent; disabling it
                // hides the bar.
                ui_BlenderMask.transform.parent.parent.GetComponent<Canvas>().enabled = false;
                Instantiate(SparkParticle, Blender.transform.position, Quaternion.identity);

                NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");
                Debug.Log("执行了一次成功搅拌");
                Destroy(Blender);
            }
        }
        if (timePassed < BlendTotalTime) {
            float amount = 0;
            // The release hint shows while the button is held inside the best window.
            // RestLooseShowed clears the flag after two seconds, so the hint appears at most once
            // per two seconds.
            if (timePassed >= BestTimeMin && timePassed <= BestTimeMax && isMouseDown && !HandLooseShowed) {
                HandLooseShowed = true;
                Instantiate(HandLoose);
                StartCoroutine(RestLooseShowed());
            }
            if (timePassed >= BestTimeMax && isMouseDown) {
                canShake = true;
                // Shake strength grows linearly from 0 at BestTimeMax to shakeAmount at
                // BlendTotalTime: at 9 s with the defaults it is 0.2 * (1 / 2) = 0.1.
                amount = shakeAmount * ((timePassed - BestTimeMax) / (BlendTotalTime - BestTimeMax));
                if (animatorBlender == null) {
                    animatorBlender = Blender.GetComponent<Animator>();
                }
                // Each trigger is set only when the "Rotate" parameter reads the opposite state,
                // so it is not fired again on every frame.
                if (!animatorBlender.GetBool("Rotate")) {
                    animatorBlender.SetTrigger("Rotate");
                }
            } else {
                canShake = false;
                if (animatorBlender == null) {
                    animatorBlender = Blender.GetComponent<Animator>();
                }
                if (animatorBlender.GetBool("Rotate")) {
                    animatorBlender.SetTrigger("Normal");
                }
            }
            if (canShake) {
                // The offset is added to the current position, so the blender wanders from frame
                // to frame until it snaps back. Its z comes from this object's transform.
                Vector2 shakeOffset = UnityEngine.Random.insideUnitCircle * amount;
                Blender.transform.position = new Vector3(Blender.transform.position.x + shakeOffset.x
                    , Blender.transform.position.y + shakeOffset.y, transform.position.z);
            } else if (Blender.transform.position != originaldBlenderPos) {
                Blender.transform.position = originaldBlenderPos;
            }
        } else {

            // Reached once timePassed hits BlendTotalTime, which only holding the button can
            // cause.
            SoundManager.instance.StopSingle();
            SoundManager.instance.PlaySingle(ClipBlast);
            Camera.main.GetComponent<CameraShake>().ShakeCamera(0.1f, 0.5f);
            Instantiate(SplashParticle, Blender.transform.position, SplashParticle.transform.rotation);
            Instantiate(ExplosionParticle, Blender.transform.position, ExplosionParticle.transform.rotation);

            ui_BlenderMask.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
            ui_BlenderMask.transform.parent.parent.GetComponentInChildren<Canvas>().enabled = false;
            NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadCurrentStage");
            // Removes every object tagged "Ingrediant" ahead of the stage reload.
            GameObject[] goDestroys = GameObject.FindGameObjectsWithTag("Ingrediant");
            foreach (var item in goDestroys) {
                Destroy(item);
            }
        }
    }

    Animator animatorBlender;
    GameObject fruitePiece;

    IEnumerator StartNextStage() {
        yield return new WaitForSeconds(1.5f);
        NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");
    }

    IEnumerator StartReloadStage() {
        yield return new WaitForSeconds(0f);
    }

    float nowX;
    IEnumerator RestLooseShowed() {
        yield return new WaitForSeconds(2);
        HandLooseShowed = false;
    }

    /// <summary>
    /// Scores total held time, not the drained bar. With the defaults, [6.95, 7.55) gives 5, [6.5,
    /// 6.95) gives 4, [7.55, 8) gives 3, [8, 10) gives 2, and anything else gives 1. Example:
    /// holding 5 s, draining 1 s, then holding 3 s more leaves timePassed at 7 but timeTotalPassed
    /// at 8, which scores 2. The result is written to GameData2.Stage2Score.
    /// </summary>
    int calculateScore() {
        int tempScore = 0;

        if (timeTotalPassed >= BestTimeMin + (BestTimeMax - BestTimeMin) * 0.3f && timeTotalPassed < BestTimeMin + (BestTimeMax - BestTimeMin) * 0.7f) {
            tempScore = 5;
        } else if (timeTotalPassed >= BestTimeMin && timeTotalPassed < BestTimeMin + (BestTimeMax - BestTimeMin) * 0.3f) {
            tempScore = 4;
        } else if (timeTotalPassed >= BestTimeMin + (BestTimeMax - BestTimeMin) * 0.7f && timeTotalPassed < BestTimeMax) {
            tempScore = 3;
        } else if (timeTotalPassed >= BestTimeMax && timeTotalPassed < BlendTotalTime) {
            tempScore = 2;
        } else if (timeTotalPassed >= BlendTotalTime) {
            tempScore = 1;
        } else {
            tempScore = 1;
        }
        GameData2.Stage2Score = tempScore;
        return tempScore;
    }
}
