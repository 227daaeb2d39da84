/*
 * Runs one timed slicing round per SliceManager_CreateFood notification. The food prefab picked by
 * GameData2.SaladSliceStep falls under physics; swipes are tracked per frame in screen pixels, and
 * a cut counts only when a fast swipe changes direction after the food has entered this object's
 * trigger. The first cut freezes the food and fixes where effects spawn. When time is up, the cut
 * count sets a score and piece count, the food bursts into pieces, the round score goes into
 * GameData2.Stage2Score, and FruitSaladStep2Manager_Create is posted to advance the stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SliceManagerSalad : MonoBehaviour
{
	/// <summary>
	///  切割物预置
	/// </summary>
	public GameObject[] Foods;
	public float CountDownSeconds = 8f;
	public float BestSliceCount = 50f;
	/// <summary>
	/// Minimum per-frame swipe in pixels, compared squared; on a 1080-pixel-wide screen it is 86.4.
	/// </summary>
	private float fingerActionSensitivity = Screen.width * 0.08f;

	public  GameObject SliceCount;
	public  AudioClip[] ClipsSplash;
	public  GameObject SliceShadow;
	public  AudioClip ClipFinish;
	public  AudioClip ClipAddDope;
	public  GameObject ParticleFinish;
	public  GameObject[] Dirts;
	public  GameObject[] FoodPiece;
	public  GameObject AddScore2;
	public  GameObject UI_Heart;
	public  GameObject UI_Next;
	// 定义变量
	private int FINGER_STATE_TOUCH = 1;
	private int FINGER_STATE_ADD = 2;

	//拿的切开的食物
	private GameObject RoastDuckSlice;

	private bool Enter;
	//物体在限制范围内
	private bool Within;
	private float fingerBeginX;
	private float fingerBeginY;
	private float fingerCurrentX;
	private float fingerCurrentY;
	private float fingerSegmentX;
	private float fingerSegmentY;
	private int fingerTouchState;
	private string slideDirectioin;
	private int FINGER_STATE_NULL;
	private float fingerDistance;
	/// <summary>
	/// Set by the first cut of a round; the timeout branch only scores when it is set.
	/// </summary>
	private bool Froze;

	//考虑一下该不该开始倒计时
	private bool pause = true;

	/// <summary>
	/// Counts up from 0; the round ends when it reaches CountDownSeconds.
	/// </summary>
	private float TotalSeconds;

	//一共切了多少刀
	int cutCount = 0;
	TrailRenderer m_TrailRenderer;

	//变为静止物体的世界坐标
	Vector3 SliceCountPos;

	int tempScore;
	int tempTotalScore;

	int flavorName = -1;

	private void Start()
	{
		GameData2.PieceNumber = 2;
		fingerBeginX = 0;
		fingerBeginY = 0;
		fingerCurrentX = 0;
		fingerCurrentY = 0;
		fingerSegmentX = 0;
		fingerSegmentY = 0;
		fingerTouchState = FINGER_STATE_NULL;

		m_TrailRenderer = GetComponentInChildren<TrailRenderer>();

	}

	void Awake()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_CreateFood");
		NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Enter");
		NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_Leave");
		NotificationCenter.DefaultCenter().AddObserver(this, "SliceManager_FinishThisStage");

	}

	/// <summary>
	/// Setting TotalSeconds to the limit with Froze set and pause cleared makes the next Update run
	/// the scoring branch at once.
	/// </summary>
	void SliceManager_FinishThisStage()
	{
		pause = true;
		TotalSeconds = CountDownSeconds;
		Froze = true;
		pause = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Ingrediant")
		{

			// Enter is consumed by a cut; Within is cleared again on exit or release.
			Enter = true;
			Within = true;

		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag == "Ingrediant")
		{
			Within = false;
		}
	}

	void SliceManager_CreateFood()
	{
		Debug.Log("SliceManager_CreateFood");

		// Steps 1 to 3 pick the flavor index; any other step leaves flavorName as it was.
		if (GameData2.SaladSliceStep == 1)
		{
			flavorName = GameData2.SaladFlavor1;
		}
		else if (GameData2.SaladSliceStep == 2)
		{
			flavorName = GameData2.SaladFlavor2;
		}
		else if (GameData2.SaladSliceStep == 3)
		{
			flavorName = GameData2.SaladFlavor3;
		}

	    GameData2.SaladSliceStep++;


		pause = false;

		GameObject TempFoodStyle = Instantiate(Foods[flavorName]);
		// The "(Clone)" suffix is stripped so the name-based Find below returns a food object with
		// that name.
		TempFoodStyle.name = TempFoodStyle.name.Replace("(Clone)", "");

		RoastDuckSlice = GameObject.Find(TempFoodStyle.name);

	
	}

	bool sameDirection()
	{
		string tempPresentDirection = string.Empty;

		// Keeps only the dominant axis, dropping X on a tie. Example: a segment of (120, -30)
		// becomes (120, 0), read as right.
		if (Mathf.Abs(fingerSegmentX) > Mathf.Abs(fingerSegmentY))
		{
			fingerSegmentY = 0;
		}
		else
		{
			fingerSegmentX = 0;
		}


		if (fingerSegmentX == 0)
		{
			if (fingerSegmentY > 0)
			{
				tempPresentDirection = "up";
			}
			else
			{
				tempPresentDirection = "down";
			}
		}
		else if (fingerSegmentY == 0)
		{
			if (fingerSegmentX > 0)
			{
				tempPresentDirection = "right";
			}
			else
			{
				tempPresentDirection = "left";
			}
		}


		// The stored direction is always replaced. The first swipe after a press only sets it and
		// returns true, so a cut needs a later swipe in another direction, such as right then
		// left.
		if (tempPresentDirection == slideDirectioin || string.IsNullOrEmpty(slideDirectioin))
		{
			// 如果滑动的方向一致，将新的变量存储为上一个变量
			slideDirectioin = tempPresentDirection;

			return true;
		}
		else
		{
			// 如果滑动的方向不一致，将新的变量存储为上一个变量
			slideDirectioin = tempPresentDirection;
			return false;
		}

	}
		
	void Update()
	{

		if(pause==true)
		{
			return;
		}

		TotalSeconds += Time.deltaTime;

		// Once time is up, input is ignored for the rest of the round.
		if (TotalSeconds >= CountDownSeconds)
		{
			if (Froze == true)
			{
				RoastDuckSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

				int pieceCount = 0;

				// Tiers are fractions of BestSliceCount. With 50, fewer than 10 cuts give score 1
				// and 2 pieces, 20 to 29 give 3 and 8, and 50 or more give 5 and 15.
				if (cutCount >= 0 && cutCount < 0.2f * BestSliceCount)
				{
					tempScore = 1;
					pieceCount = 2;
				}
				else if (cutCount >= 0.2f * BestSliceCount && cutCount < 0.4f * BestSliceCount)
				{
					tempScore = 2;
					pieceCount = 4;
				}
				else if (cutCount >= 0.4f * BestSliceCount && cutCount < 0.6f * BestSliceCount)
				{
					tempScore = 3;
					pieceCount = 8;
				}
				else if (cutCount >= 0.6f * BestSliceCount && cutCount < 0.8f * BestSliceCount)
				{
					tempScore = 4;
					pieceCount = 12;
				}
				else if (cutCount >= 0.8f * BestSliceCount && cutCount < BestSliceCount)
				{
					tempScore = 5;
					pieceCount = 15;
				}
				else
				{
					tempScore = 5;
					pieceCount = 15;
				}

				tempTotalScore += tempScore;

				Destroy(RoastDuckSlice);
				for (int j = 0; j < pieceCount; j++)
				{
					// Pieces spawn at the frozen position with a random impulse of up to 8
					// sideways and up to 8 upward.
					GameObject TmpFoodPiece = Instantiate(FoodPiece[flavorName], SliceCountPos, Quaternion.identity);
					TmpFoodPiece.name = TmpFoodPiece.name.Replace("(Clone)", "");

					TmpFoodPiece.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 1f)) * 8, ForceMode2D.Impulse);
				}

				GameObject tempAddScore2 = Instantiate(AddScore2);
				tempAddScore2.GetComponent<AddScore3>().SetScore(tempScore);

				SoundManager.instance.PlaySingle(ClipFinish);

				Instantiate(ParticleFinish, SliceCountPos, Quaternion.identity);
				// StartNext2 clears Froze and sets pause before its first yield, so this branch
				// runs once per round.
				StartCoroutine(StartNext2());

			}

			return;
		}

		if (Input.GetMouseButton(0))
		{
			if (m_TrailRenderer)
			{
				Vector3 vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				vec.z = -9;
				m_TrailRenderer.transform.position = vec;
			}
		}

		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			if (fingerTouchState == FINGER_STATE_NULL)
			{
				fingerTouchState = FINGER_STATE_TOUCH;

				fingerBeginX = Input.mousePosition.x;
				fingerBeginY = Input.mousePosition.y;
			}
		}

		// Release is handled before the drag step, so no segment is measured on the release frame.
		if (Input.GetKeyUp(KeyCode.Mouse0))
		{
			slideDirectioin = string.Empty;
			fingerDistance = 0;

			fingerTouchState = FINGER_STATE_NULL;

			Enter = false;
			Within = false;
		}

		if (fingerTouchState == FINGER_STATE_TOUCH)
		{
			fingerCurrentX = Input.mousePosition.x;
			fingerCurrentY = Input.mousePosition.y;

			// Begin is moved to the current point each frame, so the segment is this frame's
			// movement rather than the whole swipe.
			fingerSegmentX = fingerCurrentX - fingerBeginX;
			fingerSegmentY = fingerCurrentY - fingerBeginY;

			//手指上一次刷过的坐标
			fingerBeginX = fingerCurrentX;
			fingerBeginY = fingerCurrentY;
		}

		if (fingerTouchState == FINGER_STATE_TOUCH)
		{
			fingerDistance = fingerSegmentX * fingerSegmentX + fingerSegmentY * fingerSegmentY;

			if (fingerDistance > fingerActionSensitivity * fingerActionSensitivity)
			{
				// Continuing in one direction returns here; only a change of direction can cut.
				if (sameDirection() == true)
				{
					return;
				}
				else
				{
					if (Enter == true )
					{
						//刀切停住切
						if (Froze == false)
						{
							// The first cut of the round stops the food's physics and stores its
							// position, with z reduced by 1, for all cut effects.
							Froze = true;

							Debug.Log("把他变为静止");

							RoastDuckSlice.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

							SliceCountPos = new Vector3(RoastDuckSlice.transform.position.x, RoastDuckSlice.transform.position.y, RoastDuckSlice.transform.position.z - 1f);
						}


						SoundManager.instance.PlaySingle2(ClipsSplash[0]);

						cutCount++;

						Vector2 dir;

						if (slideDirectioin == "right")
						{
							dir = Vector2.right;
						}
						else if (slideDirectioin == "left")
						{
							dir = Vector2.left;
						}
						else if (slideDirectioin == "up")
						{
							dir = Vector2.up;
						}
						else if (slideDirectioin == "down")
						{
							dir = Vector2.down;
						}
						else
						{
							dir = Vector2.up;
						}
							
						GameObject tempFruitSliceCount = Instantiate(SliceCount, SliceCountPos, Quaternion.identity);

						// Random.Range with ints excludes the upper bound, so the force is 40 to
						// 99.
						tempFruitSliceCount.GetComponent<Rigidbody2D>().AddForce(dir * UnityEngine.Random.Range(40,100));

					
						tempFruitSliceCount.GetComponent<TextMesh>().text = "+ " + cutCount.ToString();

						Quaternion q = Quaternion.Euler(new Vector3(fingerSegmentX, fingerSegmentY, SliceCountPos.z));

						GameObject tempSliceShadow = Instantiate(SliceShadow, SliceCountPos, Quaternion.identity);
						tempSliceShadow.GetComponent<ParticleSystem>().startRotation = q.x;

						// A 3/80 chance per cut to add a dirt, picked from the first two Dirts
						// entries, at a random spot.
						if (GetRandom() == true)
						{

							GameObject tempDirt = Instantiate(Dirts[UnityEngine.Random.Range(0, 2)]);
							tempDirt.transform.position = new Vector3(UnityEngine.Random.Range(-7f,7f), UnityEngine.Random.Range(-5f, 5f), tempDirt.transform.position.z);

							SoundManager.instance.PlaySingle(ClipAddDope);
						}

						// Another cut needs another trigger entry.
						Enter = false;

					}
						
				}
			}


		}
	}



	/// <summary>
	/// Resets round state before waiting, then after 2 seconds signals the step manager to spawn
	/// the next round.
	/// </summary>
	IEnumerator StartNext2()
	{
		fingerDistance = 0;
		Froze = false;
		TotalSeconds = 0;

		cutCount = 0;

		pause = true;

		Enter = false;
		Within = false;

		Debug.Log("tempTotalScore" + tempTotalScore);

		GameData2.Stage2Score += tempTotalScore;
		tempTotalScore = 0;


		Debug.Log("GameData2.Stage2Score" + GameData2.Stage2Score);

		yield return new WaitForSeconds(2f);

		NotificationCenter.DefaultCenter().PostNotification(this, "FruitSaladStep2Manager_Create");

		yield return null;
	}

	public bool GetRandom()
	{
		int range = 80;

		List<int> luckyRolls = new List<int>();
		luckyRolls.Add(1);
		luckyRolls.Add(41);
		luckyRolls.Add(71);

		// Draws 0 to 79; three of those 80 values succeed.
		int roll = UnityEngine.Random.Range(0, range);
		if (luckyRolls.Contains(roll))
		{
			return true;

		}
		else
		{
			return false;

		}

	}
}
