// Stand-in for the Unity engine (not Unity): the UI widgets the scripts use. They keep their
// values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    /// <summary>Keeps its content and velocity; the start moves the content by hand for a drag.</summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
    }
}
