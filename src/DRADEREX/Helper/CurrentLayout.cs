/*
 * Two layout modes, list and grid, named in lower case.
 */
namespace Draderex.Helper
{
    public enum CurrentLayout
    {
        list,
        grid
    }
}
