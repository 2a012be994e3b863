/*
 * Declares ModifyPanel, an internal class in Core that has no members.
 */
namespace Core
{
    class ModifyPanel
    {
    }
}
