/*
 * Rotates a transform, moves it onto a planet's position, then pushes it out along an axis by the
 * planet's scale magnitude times a multiplier. Translate uses the transform's own rotated axes.
 */
using UnityEngine;

public static class Core
{
    public static Transform ChangePosition(this Planet planet, Vector3 globalAxis, Transform transform, Vector3 eulerangles, float distMultiplier = 1f)
    {
        transform.Rotate(eulerangles);
        transform.position = planet.rigidbody.transform.position;
        transform.Translate(globalAxis * planet.rigidbody.transform.localScale.magnitude * distMultiplier);
        return transform;
    }
}
