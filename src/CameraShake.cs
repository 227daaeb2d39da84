/*
 * Shakes the camera it sits on: for the given seconds of scaled time, each frame puts it at its
 * rest position plus a random offset inside a circle of the given radius, keeping z, then puts it
 * back. A call during a shake restarts the timer and keeps the first rest position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    private Vector3 restPosition;
    private float shakeAmount;
    private float timeLeft;
    private bool isShaking;

    public void ShakeCamera(float amount, float duration)
    {
        if (!isShaking)
        {
            restPosition = transform.position;
            isShaking = true;
        }
        shakeAmount = amount;
        timeLeft = duration;
    }

    void Update()
    {
        if (!isShaking)
        {
            return;
        }

        if (timeLeft > 0)
        {
            Vector2 offset = Random.insideUnitCircle * shakeAmount;
            transform.position = new Vector3(restPosition.x + offset.x, restPosition.y + offset.y, restPosition.z);
            timeLeft -= Time.deltaTime;
        }
        else
        {
            transform.position = restPosition;
            isShaking = false;
        }
    }
}
