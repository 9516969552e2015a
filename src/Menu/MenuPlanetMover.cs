/*
 * Animates a menu scene. The root spins at a constant rate from its starting rotation. Each child
 * circles the root in the horizontal plane at its own distance and spins in place. Start records
 * the rotations that Update builds on and picks a random phase offset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
    [System.Serializable]
    public class MenuChild
    {
        public GameObject gObject;
        public float dist;
        public Vector3 angularRot;
        public Quaternion startRot;
    }
    public class MenuPlanetMover : MonoBehaviour
    {
        [SerializeField] GameObject root;
        [SerializeField] Vector3 angularRot;
        Quaternion startRot;
        public List<MenuChild> children;

        float randomPhase;
        void Start()
        {
            randomPhase = UnityEngine.Random.Range(0f, 1000f);
            startRot = root.transform.rotation;

            foreach (var child in children)
            {
                child.startRot = child.gObject.transform.rotation;
            }
        }

        void Update()
        {
            foreach (var child in children)
            {
                // The angle is (20·t + phase)/dist degrees, so farther children move slower: dist
                // 10 turns 2 degrees per second.
                child.gObject.transform.position = Quaternion.Euler(0,(Time.time*20 + randomPhase) / child.dist % 360, 0) * Vector3.back * child.dist + root.transform.position;
                child.gObject.transform.rotation = child.startRot * Quaternion.Euler(child.angularRot * Time.time);
            }
            
            root.transform.rotation = startRot * Quaternion.Euler(angularRot*Time.time);
        }
    }
}
