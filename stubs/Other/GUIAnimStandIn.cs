// Stand-in for GUI Animator (GUIAnim, GUIAnimSystem): no animation, only the hooks and the delayed scene load.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIAnim : MonoBehaviour
{
    public virtual void Anim_Awake() { }
    public virtual void Anim_Start() { }

    public virtual void Anim_In_Move() { }
    public virtual void Anim_In_MoveComplete() { }
    public virtual void Anim_In_Rotate() { }
    public virtual void Anim_In_RotateComplete() { }
    public virtual void Anim_In_Scale() { }
    public virtual void Anim_In_ScaleComplete() { }
    public virtual void Anim_In_Fade() { }
    public virtual void Anim_In_FadeComplete() { }
    public virtual void Anim_In_AllComplete() { }

    public virtual void Anim_Out_Move() { }
    public virtual void Anim_Out_MoveComplete() { }
    public virtual void Anim_Out_Rotate() { }
    public virtual void Anim_Out_RotateComplete() { }
    public virtual void Anim_Out_Scale() { }
    public virtual void Anim_Out_ScaleComplete() { }
    public virtual void Anim_Out_Fade() { }
    public virtual void Anim_Out_FadeComplete() { }
    public virtual void Anim_Out_AllComplete() { }

    public virtual void Anim_Idle_RotationLoop(float delay) { }
    public virtual void Anim_Idle_StopRotationLoop() { }
    public virtual void Anim_Idle_ScaleLoop(float delay) { }
    public virtual void Anim_Idle_StopScaleLoop() { }
    public virtual void Anim_Idle_FadeLoop(float delay) { }
    public virtual void Anim_Idle_StopFadeLoop() { }
}

public class GUIAnimSystem : MonoBehaviour
{
    private static GUIAnimSystem instance;
    private string pendingLevel;

    public static GUIAnimSystem Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GUIAnimSystem>();
                if (instance == null) instance = new GameObject("GUIAnimSystem").AddComponent<GUIAnimSystem>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public virtual void GUIAnimSystemStart() { }
    public virtual void GUIAnimSystemUpdate() { }

    public void LoadLevel(string levelName, float delay)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadAfter(levelName, delay));
        }
        else
        {
            // Coroutines cannot start on an inactive object; Invoke still fires there.
            pendingLevel = levelName;
            Invoke(nameof(LoadPending), delay);
        }
    }

    private IEnumerator LoadAfter(string levelName, float delay)
    {
        if (delay > 0f) yield return new WaitForSeconds(delay);
        else yield return null;
        SceneManager.LoadScene(levelName);
    }

    private void LoadPending()
    {
        if (pendingLevel != null) SceneManager.LoadScene(pendingLevel);
        pendingLevel = null;
    }
}
