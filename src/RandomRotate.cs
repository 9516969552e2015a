/*
 * Spins the object around rotateAround at a random signed speed that is chosen on each enable.
 * Rotation is applied through a Rigidbody2D, a Rigidbody or the transform, depending on the flags.
 * OnValidate keeps the two rigidbody flags exclusive in the editor, and OnEnable fetches or adds
 * the chosen body.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour
{
    public bool useRigidBody2D;
    public bool useRigidBody3D;
    public Vector3 rotateAround;
    public float angleSpeed;
    public float deathZone;
    private float rotSpeed;
    Rigidbody rb;
    Rigidbody2D rb2d;
    float time;
    Quaternion originalRotation;
    void OnValidate()
    {
        // If both flags are ticked, the 3D option wins.
        if (useRigidBody2D && useRigidBody3D)
        {
            useRigidBody2D = false;
        }
    }

    private void Awake()
    {
        originalRotation = transform.rotation;
    }

    private void OnEnable()
    {
        time = 0;
        transform.rotation = originalRotation;
        // RoundToInt of a 0..1 value picks 0 or 1, so Lerp returns a speed from either
        // -angleSpeed..-deathZone or deathZone..angleSpeed. For example, angleSpeed 90 and
        // deathZone 10 give 10..90 degrees per second in either direction, never near zero.
        rotSpeed = Mathf.Lerp(Random.Range(-angleSpeed, -deathZone), Random.Range(deathZone, angleSpeed), Mathf.RoundToInt(Random.Range(0f, 1f)));
        rotateAround = rotateAround.normalized;

        if (useRigidBody2D)
        {
            if (GetComponent<Rigidbody2D>() != null)
            {
                rb2d = GetComponent<Rigidbody2D>();
            }
            else
            {
                rb2d = gameObject.AddComponent<Rigidbody2D>();
            }
        }
        if (useRigidBody3D)
        {
            if (GetComponent<Rigidbody>() != null)
            {
                rb = GetComponent<Rigidbody>();
            }
            else
            {
                rb = gameObject.AddComponent<Rigidbody>();
            }
        }
    }
    void Update()
    {
        if (useRigidBody2D)
        {
            // The angle is time*rotSpeed set as an absolute rotation, not added to the current
            // one; the 2D path ignores rotateAround.
            rb2d.MoveRotation((time * rotSpeed));
        }
        else if (useRigidBody3D)
        {
            rb.MoveRotation(Quaternion.AngleAxis((time * rotSpeed), rotateAround));
        }
        else
        {
            transform.rotation = Quaternion.AngleAxis((time * rotSpeed), rotateAround);
        }
        time += Time.deltaTime;
    }
}
