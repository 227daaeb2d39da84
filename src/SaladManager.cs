using UnityEngine;

public class SaladManager : MonoBehaviour
{
	public GameObject Cabbage;

	void Start ()
	{
		Instantiate(Cabbage);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
