/*
 * Circles this object around the world origin, turning about the target's up axis at 60 degrees
 * per second at distance distancemult, and keeps it facing the target.
 */
using UnityEngine;

public class PlanetOrbitMover : MonoBehaviour
{
    [SerializeField]
    Transform targetpole;
    [SerializeField]
    float distancemult = 1f;

    void Start()
    {

    }

    void Update()
    {
        transform.position = Quaternion.AngleAxis(Time.time * 60, targetpole.up) * Vector3.forward * distancemult;
        transform.LookAt(targetpole.position);
    }
}
