/*
 * Windows Forms timer carrying an extra object in its Control field.
 */
namespace Folio.Win;

public class OnClickDraggingTimer : System.Windows.Forms.Timer
{
	public object Control;
}
