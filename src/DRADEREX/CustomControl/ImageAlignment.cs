/*
 * Two values, Left and Right, for placing an image.
 */
namespace Draderex.CustomControl
{
    public enum ImageAlignment
    {
        Left,
        Right
    }
}
