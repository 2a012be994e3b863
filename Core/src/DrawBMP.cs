/*
 * Declares an empty class with no members in the Core namespace.
 */
namespace Core
{
    class DrawBMP
    {
    }
}
