// Stand-in for UnityEngine's TextAsset (Unity engine, not available here): a text resource.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] string m_Text;
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
    }
}
