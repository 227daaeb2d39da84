/*
 * Subscribes on Start to "UIP_Heart_Update" and writes each notification's data into the label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIP_Heart : MonoBehaviour
{
    public Text Text;

    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "UIP_Heart_Update");
    }

    void UIP_Heart_Update(Notification noti)
    {
        // The data must be a boxed int, or this cast throws InvalidCastException.
        int heartleft = (int) noti.data;
        Text.text = heartleft.ToString();
    }
    void Update()
    {
        
    }
}
