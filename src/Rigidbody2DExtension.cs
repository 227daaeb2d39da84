/*
 * Extension methods that push a Rigidbody2D away from a point. The first overload applies a push
 * of fixed size along the direction from the point. The second scales that push by distance and
 * adds an upward force.
 */
using UnityEngine;

public static class Rigidbody2DExtension {
	public static void AddExplosionForce (this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius) {

        var dir = (body.transform.position - explosionPosition);
        Debug.Log("dir方向" + dir);
        body.AddForce(dir.normalized * explosionForce);

    }

    public static void AddExplosionForce (this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier) {
    
    var dir = (body.transform.position - explosionPosition);
    // Falloff by distance: a body 2 units from the point with radius 5 gets 1 - 2/5 = 0.6 of the
    // force; one beyond the radius gets none.
    float falloff = Mathf.Max(0f, 1 - (dir.magnitude / explosionRadius));
    Vector3 baseForce = dir.normalized * explosionForce * falloff;
    body.AddForce(baseForce);
    
    // The upward share depends only on upliftModifier and radius, not on distance: modifier 1 with
    // radius 5 gives 0.8.
    float upliftFalloff = 1 - (upliftModifier / explosionRadius);
    Vector3 upliftForce = Vector2.up * explosionForce * upliftFalloff;

    body.AddForce(upliftForce);
}
}
