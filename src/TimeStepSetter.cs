/*
 * Maps slider values to time settings: a time scale value of 0 gives 1 and 1 gives 5. The physics
 * step is 1/(50·value), so 1 gives 0.02 s and 5 gives 0.004 s.
 */
using UnityEngine;

public class TimeStepSetter : MonoBehaviour {

    public void SetTimeScale(float timeScale)
    {
        Time.timeScale = 1+timeScale * 4;
    }

    public void ChangePhysicsTimeScale(float physicsTimeScale)
    {
        Time.fixedDeltaTime = 1 / (physicsTimeScale * 50);
    }
    public void ChangePhysicsTimeScaleNormalized(float physicsTimeScale)
    {
        ChangePhysicsTimeScale(1 + physicsTimeScale * 4);
    }
}
