/*
 * Fills the cup with the juice of the current order and then sends it off. On the rise
 * notification it plays the pouring sound and scrolls the juice texture over TotalTime. It then
 * removes the blender's pouring object, slides the cup to a fixed x, spawns a finish effect and
 * asks for the next stage.
 */
using UnityEngine;
using System.Collections;

public class JuiceCup : MonoBehaviour
{
	public GameObject JuiceInCup;
	public float MinY;
	public float MaxY=1;

	public float TotalTime=3f;

	public Texture2D[] JuiceInCupTextures;

	public GameObject FinishParticle;

	public AudioClip ClipPouring;
	public AudioClip ClipFinish;

	public string BlenderPouringName="BlenderPouring";
	private GameObject BlenderPouring;

	private float nowTime;

	void Awake(){
		NotificationCenter.DefaultCenter().AddObserver(this, "JuiceCup_Rise");
	}

	// Use this for initialization
	void Start ()
	{
		BlenderPouring = GameObject.Find (BlenderPouringName);

		JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTexture("_MainTex3",JuiceInCupTextures[GameData2.CurrentOrderID]);
		// A y offset of 1 shows an empty cup; the rise loop lowers it toward 0.
		JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset ("_MainTex3", new Vector2 (0, 1));

	}

	void JuiceCup_Rise (){
		StartCoroutine(Start_JuiceCup_Rise());
	}

	IEnumerator Start_JuiceCup_Rise(){
		SoundManager.instance.PlaySingle (ClipPouring);
		yield return new WaitForSeconds (0.5f);

		while(nowTime<=TotalTime){
			nowTime+=Time.deltaTime;

			// For example, with TotalTime 3, after 1.5 seconds percentage is 0.5 and so is the
			// offset.
			float percentage=nowTime/TotalTime;

			JuiceInCup.GetComponent<SpriteRenderer>().materials[0].SetTextureOffset ("_MainTex3", new Vector2 (0, 1-percentage));
			yield return null;
		}
		Destroy (BlenderPouring);

		// Keeps y and moves z to -1 over half a second.
		StartCoroutine (MoveObject_Time (gameObject.transform.position, new Vector3 (38.36f, gameObject.transform.position.y, -1f), 0.5f));
	}

	IEnumerator MoveObject_Time(Vector3 startPos,Vector3 endPos,float time){
		float dur=0f;
		while(dur<=time){
			dur+=Time.deltaTime;
			transform.position=Vector3.Lerp(startPos,endPos,dur/time);
			yield return null;
		}
		Instantiate (FinishParticle, gameObject.transform.position, Quaternion.identity);
		SoundManager.instance.PlaySingle (ClipFinish);
		yield return new WaitForSeconds(1.5f);

		NotificationCenter.DefaultCenter().PostNotification(this, "SM_LoadNextStage");

	}

	// Update is called once per frame
	void Update ()
	{

	}
}
