// Stand-in for Unity's engine: the UI text that the scripts write; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }
}
