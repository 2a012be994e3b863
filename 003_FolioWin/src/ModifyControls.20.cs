namespace Folio.Win
{
    public partial class ModifyControls
    {
    }
}
