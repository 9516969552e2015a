/*
 * Sets the global time scale directly; 0 stops fixed physics steps and any motion scaled by time.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public void SetTimeScale(float timescale)
    {
        Time.timeScale = timescale;
    }
}
