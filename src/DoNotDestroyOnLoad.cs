/*
 * Keeps the first object carrying this component alive across scene loads and destroys any later
 * copy when it starts.
 */
using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour {

    private static DoNotDestroyOnLoad instance = null;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }


}
