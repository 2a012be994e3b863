/*
 * A Windows Forms timer that also carries one untyped object reference.
 */
namespace Folio.Win;

public class MouseDraggingTimer : System.Windows.Forms.Timer
{
	public object Control;
}
