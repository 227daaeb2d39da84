using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.ProceduralImage;
 
public class TestA53StarPiece : MonoBehaviour
{
    public bool HasMatched;
    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    

}
