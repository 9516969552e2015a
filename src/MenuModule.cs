/*
 * Singleton menu that shows and edits the velocity and mass of the body
 * CameraController.instance.planetToLockon refers to. Its sliders act as multipliers: when one is
 * released, the matching Change method scales the rigidbody value and snaps the slider back to 1,
 * so each drag is relative to the current value. Update shows the edit panel only while a body is
 * locked, refreshes the readouts, and slides the menu between its scene position and one panel
 * height below it as openAmount moves toward isOpen.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuModule : MonoBehaviour
{
    public static MenuModule instance;
    [SerializeField] private MenuItem speed, mass;
    [SerializeField] private Button openCloseButton;
    [SerializeField] private GameObject editPanel;
    private Vector2 openPos;
    [SerializeField] private AnimationCurve menuSlideAnim;
    [SerializeField] private Sprite openSprite, closeSprite;
    [SerializeField] private float openCloseSpeed;

    private RectTransform rTransform;
    private void Awake()
    {
        instance = this;
        // A 0..2 range lets one release do anything from stopping the body to doubling its speed.
        speed.slider.minValue = 0;
        speed.slider.maxValue = 2;

        // The floor sits above zero and matches the clamp in ChangeMass, so a release never sets
        // mass to zero.
        mass.slider.minValue = 0.0001f;
        mass.slider.maxValue = 2;

        speed.slider.value = 1;
        mass.slider.value = 1;
        rTransform = GetComponent<RectTransform>();
        // The position captured here is the open position; the closed position is derived from it
        // each frame.
        openPos = rTransform.anchoredPosition;
    }
    private void ChangeSpeed(float mult)
    {
        if (CameraController.instance.planetToLockon != null)
        {
            Vector3 vel = CameraController.instance.planetToLockon.rigidbody.velocity;
            CameraController.instance.planetToLockon.rigidbody.velocity = vel * mult;
            speed.slider.value = 1;
        }
    }
    private void ChangeMass(float mult)
    {
        if (CameraController.instance.planetToLockon != null)
        {
            float mass = CameraController.instance.planetToLockon.rigidbody.mass;
            // Mass is clamped to 0.0001..500000, and the locked body's own mass field and volume
            // are then updated from the clamped rigidbody value.
            CameraController.instance.planetToLockon.rigidbody.mass = Mathf.Clamp(mass * mult, 0.0001f, 500000);
            CameraController.instance.planetToLockon.mass = CameraController.instance.planetToLockon.rigidbody.mass;
            CameraController.instance.planetToLockon.SetVolume();
            this.mass.slider.value = 1;
        }
    }
    private bool isOpen;
    private float openAmount;
    public void Update()
    {
        editPanel.SetActive(CameraController.instance.planetToLockon != null);
        if (CameraController.instance.planetToLockon != null)
        {
            // Both readouts scale the raw rigidbody values by fixed factors; speed shows no
            // decimals and mass two significant digits.
            speed.text.text = "Velocity: " + ((CameraController.instance.planetToLockon.rigidbody.velocity.magnitude * 32424.424f).ToString("F0") + " Km/h");
            mass.text.text = "Mass: " + ((CameraController.instance.planetToLockon.rigidbody.mass * 5.972e24).ToString("G2") + " Kg");
        }
        // The curve-shaped openAmount picks the position: 0 puts the menu one rect height below
        // openPos, 1 puts it at openPos.
        rTransform.anchoredPosition = Vector2.Lerp(openPos - new Vector2(0, rTransform.rect.height), openPos, menuSlideAnim.Evaluate(openAmount));
        // openAmount changes by deltaTime*openCloseSpeed per frame and is clamped, so a full slide
        // takes 1/openCloseSpeed seconds; e.g. a speed of 2 gives 0.5 s.
        openAmount = Mathf.Clamp01(openAmount + (isOpen ? Time.deltaTime : -Time.deltaTime) * openCloseSpeed);
    }
    public void SpeedSliderFinish()
    {
        ChangeSpeed(speed.slider.value);
    }
    public void MassSliderFinish()
    {
        ChangeMass(mass.slider.value);
    }
    public void IncDecSpeed(float val)
    {
        // Adds val along the current direction of travel, so a negative val slows the body; a
        // still body has a zero direction and is left unchanged.
        Vector3 dir = CameraController.instance.planetToLockon.rigidbody.velocity.normalized;
        CameraController.instance.planetToLockon.rigidbody.velocity += dir.normalized * val;
    }
    public void IncDecMass(float val)
    {
        // Adds val directly, then syncs the body's mass field and volume the same way ChangeMass
        // does.
        CameraController.instance.planetToLockon.rigidbody.mass += val;
        CameraController.instance.planetToLockon.mass = CameraController.instance.planetToLockon.rigidbody.mass;
        CameraController.instance.planetToLockon.SetVolume();

    }
    public void OpenClose()
    {
        isOpen = !isOpen;
        openCloseButton.targetGraphic.GetComponent<Image>().sprite = isOpen ? closeSprite : openSprite;
    }
    /// <summary>
    /// Closes at once and, only if the menu was open, reopens after .95/openCloseSpeed seconds,
    /// just under a full slide, so the menu nearly shuts before coming back.
    /// </summary>
    public void CloseAndOpenDelayed()
    {
        if (isOpen)
        {
            // Invoke finds delayedOpen by its name string, so renaming that method stops the
            // reopen without a compile error.
            Invoke("delayedOpen", .95f / openCloseSpeed);
        }
        isOpen = false;
        openCloseButton.targetGraphic.GetComponent<Image>().sprite = openSprite;
    }
    private void delayedOpen()
    {
        isOpen = true;
        openCloseButton.targetGraphic.GetComponent<Image>().sprite = closeSprite;
    }
}
