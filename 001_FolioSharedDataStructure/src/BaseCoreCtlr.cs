using System.Windows.Forms;

namespace Folio.SharedDataStructure
{
    /// <summary>
    /// The controller that Core.BaseCore derives from. Init keeps the running controller, which
    /// the control library reaches as BaseCoreCtlr.CoreCtrl; its View is the main form.
    /// </summary>
    public abstract partial class BaseCoreCtlr
    {
        public static BaseCoreCtlr CoreCtrl { get; private set; }

        public static void Init(BaseCoreCtlr coreCtrl)
        {
            CoreCtrl = coreCtrl;
        }

        protected BaseCoreCtlr(Form form)
        {
            Form = form;
        }

        public Form Form { get; }

        public object View => Form;
    }
}
