/*
 * Moves the object along a fixed direction without physics; its speed starts at zero on each
 * enable and grows every frame at a rate picked at random per enable.
 */
using UnityEngine;

public class NonPhysicsAccelartion : MonoBehaviour
{
    public Vector3 direction;
    public float accelMultipliermin, accelMuliplierMax;
    private float accelMultiplier;
    private float Vel;

    private void OnEnable()
    {
        direction = direction.normalized;
        Vel = 0;
        accelMultiplier = Random.Range(accelMultipliermin, accelMuliplierMax);
    }
    private void Update()
    {
        // Position moves before Vel grows, so the first frame after enabling does not move the
        // object.
        transform.position += direction.normalized * Vel;
        Vel += (Time.deltaTime * accelMultiplier);
    }
}
