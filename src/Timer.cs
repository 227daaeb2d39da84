/*
 * Counts down once per second from Number on a UI text, then posts the notification named by
 * NextMethod.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text UI_Text;
    public int Number;
    public string NextMethod;
    private void Start()
    {
        StartCoroutine(StartCountDown());
    }

    IEnumerator StartCountDown()
    {
        // Zero is shown too, so a start of 3 shows 3, 2, 1, 0 and posts after four seconds.
        while (Number >= 0)
        {
            UI_Text.text = Number.ToString();
            Number--;
            yield return new WaitForSeconds(1.0f);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, NextMethod);

    }
    private void Update()
    {
    }
}
