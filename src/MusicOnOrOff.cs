/*
 * Stores a music setting in PlayerPrefs under "music_on" and applies it to this object's
 * AudioSource mute and the toggle icon. SetMusic(bool) saves 1 or 0 and then reapplies.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicOnOrOff : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;
    public Toggle toggle;
    public Image targetGraphic;
    void Start()
    {
        SetMusic();
    }
    public void SetMusic(bool value)
    {
        PlayerPrefs.SetInt("music_on", System.Convert.ToInt32(value));
        SetMusic();
    }
    public void SetMusic()
    {
        // GetInt defaults to 1, so music plays until it is first switched off.
        bool val = System.Convert.ToBoolean(PlayerPrefs.GetInt("music_on", 1));
        targetGraphic.sprite = val ? onSprite : offSprite;
        GetComponent<AudioSource>().mute = !val;
    }
}
