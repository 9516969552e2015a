/*
 * Groups a slider, its decrease and increase buttons and a label as references set in the
 * inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItem : MonoBehaviour
{
    public Slider slider;
    public Button less;
    public Button more;
    public Text text;


}
