using System.Data.SQLite;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;

namespace Core
{
    /// <summary>
    /// No members are declared here.
    /// </summary>
    class DrawBMP
    {
    }
}
