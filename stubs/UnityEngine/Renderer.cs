// Stand-in for UnityEngine's Renderer and SpriteRenderer (Unity engine, not available here): render state and bounds, no drawing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }

        // Centred on the transform; sprite size times the absolute lossy scale (zero without a sprite).
        public Bounds bounds
        {
            get
            {
                if (m_Sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale, size = m_Sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
            }
        }
    }
}
