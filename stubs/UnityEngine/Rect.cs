// Stand-in for UnityEngine.Rect: a rectangle by its corner and size; only the height, which the game reads, is kept.
namespace UnityEngine
{
    public struct Rect
    {
        public float height;

        public Rect(float p_x, float p_y, float p_width, float p_height)
        {
            height = p_height;
        }
    }
}
