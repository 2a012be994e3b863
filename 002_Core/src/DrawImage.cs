using System.Data.SQLite;
using Folio.SharedDataStructure;
using System.Windows.Forms;
using Folio.Win;
using System.Web;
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
