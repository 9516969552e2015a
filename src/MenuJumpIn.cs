/*
 * Pops in a sprite, UI image or text: a coroutine grows the object's scale from zero along the
 * curve ac while fading its colour in from transparent. OnEnable binds the fade method for
 * whichever renderer it finds to toFadeMethod, which the coroutine calls each frame. When the
 * effect ends, the linked objects are activated and started, which chains the effects.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuJumpIn : MonoBehaviour {
	private Action<float> toFadeMethod;
	public bool invokeEffect;
	private ToFadeItem itemToFade;
	public AnimationCurve ac;
	private Color alpha;
	private Color orig;
	public GameObject[] toInvokeAfterIteration;
	private SpriteRenderer sr;
	private Image im;
	private Text text;
	private AudioSource audioSource;
	private bool playAudio;
	public bool audioPitchFollowEffect;
	public AudioClip[] toPlayOnStart, toPlayOnEnd;
	[Range(0.1f, 30)] public float speed = 1;

	/// <summary>
	/// Checks SpriteRenderer, then Image, then Text, and fades only the first one found; orig keeps
	/// its current colour and alpha is the same colour at zero opacity.
	/// </summary>
	void OnEnable() {
		Color destColor = Color.white;
		if (GetComponent<SpriteRenderer>()) {
			sr = GetComponent<SpriteRenderer>();
			itemToFade = ToFadeItem.Sprite;
			toFadeMethod = FadeItem;
			destColor = sr.color;
		} else if (GetComponent<Image>()) {
			im = GetComponent<Image>();
			itemToFade = ToFadeItem.UIImage;
			toFadeMethod = FadeUIItem;
			destColor = im.color;
		} else if (GetComponent<Text>()) {
			text = GetComponent<Text>();
			itemToFade = ToFadeItem.Text;
			toFadeMethod = FadeText;
			destColor = text.color;
		}
		alpha = new Color(destColor.r, destColor.g, destColor.b, 0);
		orig = destColor;
		if (GetComponent<AudioSource>()) {
			audioSource = GetComponent<AudioSource>();
			playAudio = true;
		}
		if (invokeEffect) {
			StartEffect();
		}
	}

	public void StartEffect() {
		switch (itemToFade) {
			case ToFadeItem.Sprite:
				sr.enabled = true;
				break;
			case ToFadeItem.UIImage:
				im.enabled = true;
				break;
			case ToFadeItem.Text:
				text.enabled = true;
				break;
			default:
				break;
		}
		if (audioPitchFollowEffect && playAudio) {
			// Removing first keeps PitchEffect subscribed only once when StartEffect runs again.
			toFadeMethod -= PitchEffect;
			toFadeMethod += PitchEffect;
		}
		StartCoroutine("Effect");
	}

	IEnumerator Effect() {
		Vector3 origScale = transform.localScale;
		float time = 0;
		if (playAudio) {
			PlayStartAudio();
		}
		// time advances by speed per second, so with speed 2 the loop ends after about half a
		// second; LerpUnclamped lets curve values above 1 overshoot the original scale.
		while (time < 1) {
			toFadeMethod(time);
			this.transform.localScale = Vector3.LerpUnclamped(Vector3.zero, origScale, ac.Evaluate(time));
			time += Time.deltaTime * speed;
			yield return new WaitForEndOfFrame();
		}
		if (playAudio) {
			PlayEndAudio();
		}
		this.transform.localScale = origScale;
		InvokeNextEffect();
	}

	private void FadeItem(float t) {
		// Doubling t means the curve's value at 1 is reached halfway through the effect.
		sr.color = Color.Lerp(alpha, orig, ac.Evaluate(t * 2));
	}

	private void FadeUIItem(float t) {
		im.color = Color.Lerp(alpha, orig, ac.Evaluate(t * 2));
	}

	private void FadeText(float t) {
		text.color = Color.Lerp(alpha, orig, ac.Evaluate(t * 2));
	}

	private void PitchEffect(float t) {
		audioSource.pitch = ac.Evaluate(t);
	}

	private void InvokeNextEffect() {
		StopAllCoroutines();
		if (toInvokeAfterIteration != null && toInvokeAfterIteration.Length > 0) {
			foreach (GameObject next in toInvokeAfterIteration) {
				// Each object is activated first so its OnEnable has run before StartEffect is
				// sent.
				next.SetActive(true);
				next.SendMessage("StartEffect", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void PlayStartAudio() {
		if (toPlayOnStart.Length > 0) {
			// The int overload of Random.Range excludes its upper bound, so every index is valid.
			audioSource.clip = toPlayOnStart[UnityEngine.Random.Range(0, toPlayOnStart.Length)];
			audioSource.Play();
		}
	}

	public void PlayEndAudio() {
		if (toPlayOnEnd.Length > 0) {
			audioSource.clip = toPlayOnEnd[UnityEngine.Random.Range(0, toPlayOnEnd.Length)];
			audioSource.Play();
		}
	}
}
