/*
 * Makes the shop's outline pulse: while enabled, the SpriteRenderer's alpha follows
 * |sin(time * Speed)|. UnlockShop switches it on together with the renderer when the shop is open.
 */
using UnityEngine;

public class Blink : MonoBehaviour
{
    public float Speed = 2f;

    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        Color color = spriteRenderer.color;
        color.a = Mathf.Abs(Mathf.Sin(Time.time * Speed));
        spriteRenderer.color = color;
    }
}
