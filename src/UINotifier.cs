using UnityEngine;

public class UINotifier : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	void OnEnable()
	{
		Debug.Log("UINotifier->OnEnable");
		MessageCenter.DispatchMessage("LoadMoreOfUs_Open", new MessageEntity(null));
	}

	void OnDisable()
	{
		Debug.Log("UINotifier->OnDisable");
		MessageCenter.DispatchMessage("LoadMoreOfUs_Close", new MessageEntity(null));
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
}
