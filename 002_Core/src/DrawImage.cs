using System.Data.SQLite;
using Folio.SharedDataStructure;
using System.Windows.Forms;
using Folio.SharedDataStructure.Properties;
using Folio.Win;
using System.Web;
using PdfiumViewer;
using Folio.Win.CustomControls;



namespace Core
{
    /// <summary>
    /// No members are declared here.
    /// </summary>
    class DrawImage
    {
    }
}
