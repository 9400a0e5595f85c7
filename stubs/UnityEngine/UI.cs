// Stand-in for the game engine's UI controls: values kept, nothing drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Controls keep only the values the game sets and reads, and no control raises change events.
    /// </summary>
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; } = 14;
        public bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }

    public class Scrollbar : Behaviour
    {
        float position;

        public float value { get { return position; } set { position = Mathf.Clamp(value, 0f, 1f); } }
        public bool interactable { get; set; } = true;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }
        public void AddOptions(List<string> names) { options.AddRange(names.Select(n => new OptionData { text = n })); }

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }
}
