// Stand-in for the Unity engine, which is not rebuilt here: the UI text and image components,
// with only the members the scripts call.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
