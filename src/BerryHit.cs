/*
 * Lets the player pick a berry by holding the mouse on it. Each press raycasts at the pointer, and
 * only the BerryHit whose GameObject name equals the hit collider's name reacts. Holding wobbles
 * the berry and adds up hold time. Once the total reaches TimeNeedToDrag, it posts
 * "BerryManager_PickFinish" a single time, hands the berry to physics and destroys it 1.5 seconds
 * later.
 */
using System;
using UnityEngine;

public class BerryHit : MonoBehaviour {
    bool isMouseDown;
    string whowasclicked;

    public float floatStrength = 0.5f;
    private float originalZ;
    public float speed = 5f;

    public float TimeNeedToDrag = 1f;
    float timePassed;
    public string FinishMethod = "BerryManager_PickFinish";

    bool isExected;

    bool canClick = true;

    void Start() {
        originalZ = transform.rotation.z;
    }

    void Update() {

        // Every BerryHit runs this test and stores the same name, so berries that share one name
        // all respond to a single press.
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.tag.Contains("Ingrediant") && hit.collider.name.ToLower().Contains("berry")) {
                isMouseDown = true;
                whowasclicked = hit.collider.name;
            }
        }
        if (whowasclicked != this.gameObject.name) {
            return;
        }
        if (Input.GetMouseButtonUp(0) && isMouseDown) {
            isMouseDown = false;
        }
        if (isMouseDown && isMouseDown && canClick) {
            // timePassed is not reset on release, so short presses add up: with TimeNeedToDrag 1,
            // two half-second holds also finish the pick.
            timePassed += Time.deltaTime;
            float newRotationZ = originalZ + Mathf.Sin(Time.time * speed) * floatStrength;
            transform.Rotate(new Vector3(0, 0, newRotationZ));
            if (timePassed >= TimeNeedToDrag && !isExected) {
                Debug.Log("名字" + gameObject.name);
                NotificationCenter.DefaultCenter().PostNotification(this, "BerryManager_PickFinish");
                isExected = true;
                // Switching the body to Dynamic lets the berry fall under gravity during the 1.5
                // seconds before it is destroyed.
                gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                Destroy(gameObject, 1.5f);
            }
        }
    }


}
