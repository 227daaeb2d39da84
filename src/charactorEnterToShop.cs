/*
 * Lets the player tap one walking character to send it toward the door curtain and into the shop.
 * On a tap that hits this object, it turns the character to face the curtain if needed and stops
 * every charactorCreator under the charactorCreator object. It then removes the other characters
 * tagged Player and sets this one moving. Enabling the curtain's BoxCollider2D arms it for the
 * character's arrival.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class charactorEnterToShop : MonoBehaviour {
	

    public AudioClip clickClip;
    public bool facingLeft;
	public int charactorIndex;
	public AudioClip clip;

    private Transform doorCurtain;

    private bool isPass;

    private GameObject charactorCreator;

    private bool canInteract = true;

	// Use this for initialization
	void Start () {
         charactorCreator = GameObject.Find("charactorCreator");
         doorCurtain = GameObject.Find("doorCurtain").transform;
    }
	
	// Update is called once per frame
	void Update () {
		// 若触摸到了相应的物体
        if (Input.GetMouseButtonDown(0) && canInteract)
        {
            // A zero-length ray from the touch point returns the 2D collider under that point, if
            // any.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // 如果不是，则返回
            if (hit.collider == null || hit.collider.name != gameObject.name)
            {
                // Every character runs this Update, so each one ignores taps whose collider name
                // differs from its own. Names must therefore be unique among tappable characters.
                return;
            }
            // 如果是
            if (hit.collider != null && hit.collider.gameObject.tag == "Player" )
            {
				SoundManager.instance.PlaySingle(clip);
                // 根据角色与门帘的相对位置判断角色是否需要转向
                if (facingLeft)
                {
                    // isPass means the sprite faces away from the curtain and must flip. Example:
                    // facingLeft, character at x 3, curtain at x 0: 3 - 0 > 0, so it already faces
                    // the curtain and isPass is false.
                    isPass = transform.position.x - doorCurtain.position.x > 0 ? false : true;
                }
                else
                {
                    isPass = transform.position.x - doorCurtain.position.x > 0 ? true : false;
                }


                // 计算其二元Vector
                Vector3 direction = doorCurtain.position - gameObject.transform.position;

                if (isPass)
                {
                    Flip();
                }
                direction = new Vector3(direction.x, direction.y, 0);// 强制将z坐标为0，不然就出现3D化了。

                // 禁止角色生成器生成新的角色
                charactorCreator[] ccs = charactorCreator.GetComponentsInChildren<charactorCreator>();
                foreach(charactorCreator cc in ccs)
                {
                    cc.enabled = false;
                }

                // 只保留当前的角色，删除可以行走的其他角色
                GameObject[] goPlayers = GameObject.FindGameObjectsWithTag("Player");
                foreach (GameObject goPlayer in goPlayers)
                {
                    if (goPlayer.name != gameObject.name)
                    {
                        // The name comparison keeps this character and also any Player object that
                        // shares its name.
                        Destroy(goPlayer);
                    }
                }
                
                //改变门刚体的碰撞盒，使得角色碰到它，就结算
                doorCurtain.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                // 推动角色朝行走地图的shop方向进入
                gameObject.GetComponent<Rigidbody2D>().velocity = direction*0.6f;
                canInteract = false;
            }
        }
    }

    // 实现翻转贴图
    public void Flip()
    {
        // Negating localScale.x mirrors the sprite and its children, and a second call restores
        // the original.
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;

    }
}
