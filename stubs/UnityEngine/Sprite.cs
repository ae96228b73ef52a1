// Stand-in for UnityEngine's Sprite, Texture and Texture2D (Unity engine, not available here): sizes and geometry, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width, m_Height;
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }

        // Reads the size from a PNG header (IHDR); other data leaves the texture unchanged and returns false.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G'
                || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            m_Width = BigEndian(data, 16);
            m_Height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        // In pixels from the rect's bottom-left corner, as Unity reports it.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        // pivot is normalised (0..1) over the rect.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };

        // Local bounds in world units, relative to the pivot.
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width, rect.height, 0) / pixelsPerUnit;
                return new Bounds((Vector3)(rect.size * 0.5f - pivot) / pixelsPerUnit, size);
            }
        }
    }
}
