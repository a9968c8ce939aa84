// Stand-in for Unity's UI (UnityEngine.UI): a text and an image hold what they show.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class Image : Behaviour
    {
        public Color color;
        public Sprite sprite;
    }
}
