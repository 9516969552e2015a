/*
 * Orbits the camera around the locked-on planet. Each physics step it eases toward a point on a
 * sphere around that planet and keeps facing it. The sphere's radius scales with the planet's
 * size. Keyboard axes here and touch drags through ReceiveInput both add to one shared rotation,
 * and the pitch is clamped to ±80 degrees. LockOnStartingPlanet must run after SatteliteMover has
 * filled its list.
 */
using System.Linq;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    public Planet planetToLockon { get; set; }
    Vector3 rotation;

    public string startingPlanetName;
    float distMultiplier = 2;

    void Awake()
    {
        instance = this;
    }
    private void FixedUpdate ()
    {
        UpdateCamera();

    }
    public void LockOnStartingPlanet()
    {
        // First throws if no body has exactly this name.
        planetToLockon = SatteliteMover.instance.sattelites.First(x => x.name == startingPlanetName);
    }
    void UpdateCamera()
    {
        if (planetToLockon != null)
        {
            // Example: with zero rotation, a planet scale of (2,2,2) with magnitude ≈3.46 and a
            // multiplier of 2, the target lies ≈6.93 units along world forward from the planet.
            var posTarget = Quaternion.Euler(rotation) * Vector3.forward * planetToLockon.rigidbody.transform.localScale.magnitude * distMultiplier + planetToLockon.rigidbody.transform.position;
            // Each step covers a fifth of the remaining gap, which gives smooth following instead
            // of snapping.
            transform.position = Vector3.Lerp(transform.position, posTarget, 0.2f);
            transform.LookAt(planetToLockon.rigidbody.transform);

            // Dividing by the time scale offsets the extra fixed steps that run per real second at
            // higher time scales.
            rotation += Vector3.up * Input.GetAxis("Horizontal") / Time.timeScale * 3;
            rotation += Vector3.left * Input.GetAxis("Vertical") / Time.timeScale * 1.5f;
            rotation = new Vector3(Mathf.Clamp(rotation.x, -80, 80), rotation.y, rotation.z);

        }

    }

    public void ReceiveInput(Vector2 input)
    {
        Debug.Log("receiving input");
        // A drag while paused (time scale 0) turns the camera as at normal speed.
        rotation += Vector3.up * input.x / Mathf.Max(Time.timeScale, 1) * 600;
        rotation += Vector3.left * input.y / Mathf.Max(Time.timeScale, 1) * -300;
        rotation = new Vector3(Mathf.Clamp(rotation.x, -80, 80), rotation.y, rotation.z);

    }

    public void SetDistance(float distMultiplier)
    {
        // A value of 0 gives multiplier 1 and a value of 1 gives 3.
        this.distMultiplier = 1 + distMultiplier * 2;
    }
}
