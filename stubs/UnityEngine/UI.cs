// Stand-in for the Unity engine: UI controls and the event system, holding state only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Image : Graphic { public Sprite sprite; }
    public class Text : Graphic { public string text; }
    /// <summary>
    /// This Button has no onClick event, unlike Unity's, so nothing can listen to or invoke a click
    /// through it.
    /// </summary>
    public class Button : Behaviour { public Graphic targetGraphic; }
    public class Toggle : Behaviour { public bool isOn = true; }

    public class Slider : Behaviour
    {
        float current;
        public float minValue, maxValue = 1;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text;
        }
        public List<OptionData> options = new List<OptionData>();
        int current;
        public int value { get => current; set => current = Mathf.Clamp(value, 0, options.Count - 1); }
        public void ClearOptions() { options.Clear(); current = 0; }
        public void AddOptions(List<string> options) => this.options.AddRange(options.Select(o => new OptionData(o)));
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
        void OnEnable() => current = this;
        /// <summary>True when the touch lies inside an active RectTransform, its rect centred on anchoredPosition.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            var p = Input.touches.First(t => t.fingerId == pointerId).position;
            return FindObjectsOfType<RectTransform>().Any(r =>
                Mathf.Clamp(p.x, r.anchoredPosition.x - r.rect.width / 2, r.anchoredPosition.x + r.rect.width / 2) == p.x &&
                Mathf.Clamp(p.y, r.anchoredPosition.y - r.rect.height / 2, r.anchoredPosition.y + r.rect.height / 2) == p.y);
        }
    }
}
