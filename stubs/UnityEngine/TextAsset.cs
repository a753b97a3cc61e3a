// Stand-in for UnityEngine.TextAsset: the text of an asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string p_text)
        {
            text = p_text;
        }

        public string text { get; }
    }
}
