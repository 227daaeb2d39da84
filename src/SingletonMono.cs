using UnityEngine;

// The same single instance as Singleton<T>, for components that only live in their scene.
public class SingletonMono<T> : Singleton<T> where T : SingletonMono<T>
{
}
