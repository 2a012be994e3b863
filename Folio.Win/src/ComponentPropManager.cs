using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;

namespace Folio.Win
{
    /// <summary>
    /// Applies the visual properties of a modify line (position, size, visibility, enabled state,
    /// parent) to a control drawn for the published app.
    /// </summary>
    public static class ComponentPropManager
    {
        /// <summary>
        /// Sets Top, Left, Height or Width to value; Visibility and Enable take the option codes
        /// of ControlState (Enabled shows or enables, any other code hides or disables).
        /// </summary>
        public static void DrawModifyVisual(int parentId, int commandId, string Type, int objectId, string property, int value)
        {
            Control control = FindDrawnControl(commandId, Type, objectId);
            if (control == null)
                return;
            switch (property)
            {
                case ModifyVariables.Top: control.Top = value; break;
                case ModifyVariables.Left: control.Left = value; break;
                case ModifyVariables.Height: control.Height = value; break;
                case ModifyVariables.Width: control.Width = value; break;
                case ModifyVariables.Visibility: control.Visible = value == (int)ControlState.Enabled; break;
                case ModifyVariables.Enable: control.Enabled = value == (int)ControlState.Enabled; break;
            }
        }

        /// <summary>
        /// Moves the control onto the parent named by value: "" or "Main Form" is the app's own
        /// panel, any other name a panel drawn for the app, else an image of that name.
        /// </summary>
        public static void DrawModifyVisual(int parentId, int commandId, string Type, int objectId, string property, string value)
        {
            Control control = FindDrawnControl(commandId, Type, objectId);
            if (control == null || property != ModifyVariables.Parent)
                return;
            int appId = SharedDataStructures.publishedApID;
            Control parent;
            if (string.IsNullOrEmpty(value) || value == "Main Form")
                parent = AppRoot();
            else if (DrawControls.DrawPanelAppProcedureListBox.TryGetValue(appId, out var panels) && panels.Any(x => x.Tag?.ToString() == value))
                parent = panels.First(x => x.Tag?.ToString() == value);
            else if (DrawControls.DrawImageAppProcedure2.TryGetValue(appId, out var images) && images.TryGetValue(value, out var image))
                parent = image;
            else
                return;
            control.Parent = parent;
            control.BringToFront();
        }

        /// <summary>The panel the published app draws on.</summary>
        static Control AppRoot()
        {
            if (SharedDataStructures.ifCoding == 1)
                return DrawControls.NewPanel;
            if (SharedDataStructures.appName == "Desktop")
                return DrawControls.LoginPanel;
            return DrawControls.NewPanel2.FirstOrDefault(x => x != null && x.Tag?.ToString() == SharedDataStructures.publishedApID.ToString());
        }

        /// <summary>
        /// The control of the published app whose Tag is the object's name: the name of the
        /// definition line (ProcedureID -1) of commandId for objectId, or Type when objectId is 0.
        /// </summary>
        static Control FindDrawnControl(int commandId, string Type, int objectId)
        {
            string name = Type;
            if (objectId > 0)
                name = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
                    .FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == commandId && x.ObjectID == objectId)?.objectNameResolved;
            Control root = AppRoot();
            if (name == null || root == null)
                return null;
            string appId = SharedDataStructures.publishedApID.ToString();
            return Descendants(root).FirstOrDefault(c => c.Tag?.ToString() == name && c.AccessibleName == appId);
        }

        static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
