/*
 * Holds one body's data in the shape JsonUtility reads: name, position and velocity as lists of
 * doubles, mass and rotation period. Position and Velocity convert to and from Vector3, and each
 * set replaces the list with a new three-element one. rigidbody links the data to its spawned
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Planet
{
    public string name;
    public List<double> position;
    public List<double> velocity;
    public float mass;
    public float rotation_period;
    public Vector3 Position
    {
        get
        {
            Debug.Log(name);
            Debug.Log(position);
            // Throws if the list has fewer than three entries.
            return new Vector3((float)position[0], (float)position[1], (float)position[2]);
        }
        set
        {
            position = new List<double>(new double[3]);
            position[0] = value.x;
            position[1] = value.y;
            position[2] = value.z;
        }
    }
    public Vector3 Velocity
    {
        get
        {
            return new Vector3((float)velocity[0], (float)velocity[1], (float)velocity[2]);
        }
        set
        {
            velocity = new List<double>(new double[3]);
            velocity[0] = value.x;
            velocity[1] = value.y;
            velocity[2] = value.z;
        }
    }

    public override string ToString()
    {
        return string.Format("Planet: {0} mass: {1} rotation_Period {2} position {3} velocity {4}", name, mass, rotation_period, Position, Velocity);
    }

    public Rigidbody rigidbody { get; set; }

    public void SetVolume()
    {
        // Scale is the fourth root of mass / (4/3^π); for mass 1: 3^π≈31.54, 1/0.1268≈7.89, fourth
        // root ≈1.68.
        rigidbody.transform.localScale = Vector3.one * Mathf.Sqrt(Mathf.Sqrt(mass / (4f / Mathf.Pow(3f, Mathf.PI))));
    }

}
