// Stand-in for UnityEngine's TextAsset (Unity engine, not available here): a text resource.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        [SerializeField] string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(m_Text);
        public override string ToString() => m_Text;
    }
}
