/*
 * Fades the attached SpriteRenderer, or the Image if there is no SpriteRenderer, between its
 * starting color and the same color at zero alpha, with the animation curve shaping the blend. In
 * loop mode the blend ping-pongs from game time with no end. Otherwise it runs once over about one
 * second of frame time, fires notVisibleCallBack, restores the original color and starts counting
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaTween : MonoBehaviour
{
    public System.Action notVisibleCallBack;
    public AnimationCurve ac;
    public float speed;
    private SpriteRenderer sr;
    private Image im;
    /// <summary>
    /// alphaColor keeps origColor's RGB, so only alpha changes during the lerp.
    /// </summary>
    private Color origColor, alphaColor;
    private float time;
    public bool loop = true;
    private bool hasSpriteRenderer = true;
    private void Start()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            sr = GetComponent<SpriteRenderer>();
        }
        else
        {
            im = GetComponent<Image>();
            hasSpriteRenderer = false;
        }
        origColor = hasSpriteRenderer ? sr.color : im.color;
        alphaColor = new Color(origColor.r, origColor.g, origColor.b, 0);
    }
    private void Update()
    {
        if (loop)
        {
            // PingPong maps the shifted, speed-scaled time into 0..1 and back; e.g. speed 0.5 at
            // Time.time 0.57 gives an input of 1.5, which returns 0.5.
            float evaluate = Mathf.PingPong((Time.time + 2.43f) * speed, 1);
            Debug.Log(evaluate);
            if (hasSpriteRenderer)
            {
                sr.color = Color.Lerp(origColor, alphaColor, ac.Evaluate(evaluate));
            }
            else
            {
                im.color = Color.Lerp(origColor, alphaColor, ac.Evaluate(evaluate));
            }
        }
        else
        {
            if (hasSpriteRenderer)
            {
                sr.color = Color.Lerp(origColor, alphaColor, ac.Evaluate(time));
            }
            else
            {
                im.color = Color.Lerp(origColor, alphaColor, ac.Evaluate(time));
            }

            // The check comes after the color is set, so the frame on which time first passes 1
            // still applies ac.Evaluate(time) before the reset; speed plays no part in this mode.
            if (time > 1)
            {
                if (notVisibleCallBack != null)
                {
                    notVisibleCallBack.Invoke();
                }
                if (hasSpriteRenderer)
                {
                    sr.color = origColor;
                }
                else
                {
                    im.color = origColor;
                }
                
                
                // Resetting time lets the one-shot fade begin again on the next frame.
                time = 0;
                return;
            }
            time += Time.deltaTime;
        }
    }
}
