using Folio.SharedDataStructure;

namespace Core
{
    public partial class BaseCore : BaseCoreCtlr
    {
        /// <summary>
        /// The controller of the main window; Program hands it to BaseCoreCtlr.Init.
        /// </summary>
        public BaseCore(CoreForm aCoreForm) : base(aCoreForm)
        {
            startDesktop();
        }
    }
}
