/*
 * Runs an action after a wait in scaled time. Created on first use and not kept across scene
 * loads, so waits still pending end with their scene. Several waits can run at once.
 */
using System;
using System.Collections;
using UnityEngine;

public class WaitToDoSomething : SingletonMono<WaitToDoSomething>
{
    public void WaitForTimeToDo(float seconds, Action action)
    {
        StartCoroutine(WaitAndDo(seconds, action));
    }

    private IEnumerator WaitAndDo(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
