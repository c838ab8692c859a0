// Stand-in for the Unity engine's UI (Text, Button, Toggle, Image): only the members that the
// game's scripts, its scenes and the console host call. Nothing is drawn; the console host reads
// the texts and presses the buttons.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }

    public class Toggle : Component
    {
        public bool isOn { get; set; } = true;
    }

    public class Image : Component
    {
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }
}
