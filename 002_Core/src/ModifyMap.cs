namespace Core
{
    class ModifyMap
    {
    }
}
