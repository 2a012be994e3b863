namespace Core
{
    class ModifyPanel
    {
    }
}
