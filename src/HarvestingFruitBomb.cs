/*
 * Explodes a bomb when it collides with an object tagged Respawn. It plays an effect and a sound,
 * pushes nearby rigidbodies outward in three rings, and destroys itself.
 */
using UnityEngine;

public class HarvestingFruitBomb : MonoBehaviour
{
    [SerializeField] private ParticleSystem _texiao;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Respawn")
        {
            var effect=Instantiate(_texiao);
            effect.transform.position = transform.position; 
            effect.Play();
            AudioManager.Instance.PlayEffect("爆炸");
            // The rings overlap. A body within radius 1 is hit by all three calls for 130+70+50 =
            // 250 in total, and a body at distance 2.5 receives only 50.
            CollisionPhysics2D(1, 130);
            CollisionPhysics2D(2, 70);
            CollisionPhysics2D(3, 50);
            Destroy(gameObject);
        }
    }
    //碰撞检测函数
    public void CollisionPhysics2D(int radius, int force)
    {
        //用空间返回了用于碰撞检测的数组。圆形覆盖所有，以宿敌物质为中心，onePoint.transform.position是圆心的坐标，
        Collider2D[] colliders = Physics2D.OverlapCircleAll(gameObject.transform.position, radius);
        foreach (Collider2D item in colliders)
        {
            Debug.Log(item);
            //得到圆圈里被选中的物体内的刚体组件是否已通过运算返回，返回了则将之赋给刚体
            //然后，再给刚体施加一个方向力，起到击退的作用
            if (item.GetComponent<Rigidbody2D>() != null&&item.tag!= "Respawn")
            {
                item.GetComponent<Rigidbody2D>().AddForce((item.transform.position - transform.position).normalized * force);
            }
        }
    }

}
