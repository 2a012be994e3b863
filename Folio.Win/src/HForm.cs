/*
 * Stores the main form's frame rectangle as text in application settings, and adds Form extension
 * methods for debug tracing, for showing a picture on a fullscreen tab and for switching a
 * borderless full-screen mode. The toggle saves each form's window state, border style and bounds
 * in a static dictionary when entering full screen and restores them when leaving. Leaving
 * therefore needs an earlier entry for the same form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Folio.Win.Properties;
using MetroFramework.Controls;

namespace Folio.Win;

public static class HForm
{
    #region Properties

    /// <summary>
    /// Parses "left,top,right,bottom". Null or "&lt;null&gt;" gives null, empty text or all zeros
    /// gives Rectangle.Empty, and a wrong count or a non-integer part gives null. For example,
    /// "10,20,110,70" gives a rectangle at (10,20) sized 100 by 50.
    /// </summary>
    static Rectangle? RectFromString(string text)
    {
        if (text == null || text == "<null>")
            return null;
        if (text.Length == 0)
            return Rectangle.Empty;
        string[] coords = text.Split(',');
        if (coords.Length != 4)
            return null;
        int? left = int.TryParse(coords[0], out var temp) ? temp : null;
        int? top = int.TryParse(coords[1], out temp) ? temp : null;
        int? right = int.TryParse(coords[2], out temp) ? temp : null;
        int? bottom = int.TryParse(coords[3], out temp) ? temp : null;
        if (left == null || top == null || right == null || bottom == null)
            return null;
        if (left == 0 && top == 0 && right == 0 && bottom == 0)
            return Rectangle.Empty;
        return Rectangle.FromLTRB(left.Value, top.Value, right.Value, bottom.Value);
    }

    /// <summary>
    /// Inverse of RectFromString: null is written as "&lt;null&gt;" and an empty rectangle as "",
    /// so reading the text back yields the same kind of value.
    /// </summary>
    static string StringFromCGRect(Rectangle? rect)
    {
        if (rect == null)
            return "<null>";
        if (rect.Value.IsEmpty)
            return "";
        return $"{rect.Value.Left},{rect.Value.Top},{rect.Value.Right},{rect.Value.Bottom}";
    }

    public static Rectangle? UIMainFormFrame
    {
        get
        {
            return RectFromString(Settings.Default.UIMainFormFrame);
        }
        set
        {
            Settings.Default.UIMainFormFrame = StringFromCGRect(value);
            // Each assignment saves the settings straight away.
            Settings.Default.Save();
        }
    }

    #endregion Properties
    /// <summary>
    /// Frames saved by ToggleFullScreen, keyed by form. An entry is overwritten each time its form
    /// enters full screen and is never removed here.
    /// </summary>
    static Dictionary<Form, (FormWindowState, FormBorderStyle, Rectangle)> uiFormFrames = new();

    /// <summary>
    /// Any borderless form counts as full screen.
    /// </summary>
    /// <summary>
    /// Writes a message to the debug output, marked with the form's name.
    /// </summary>
    public static void handleDebug(this Form aForm, string message) => Trace.WriteLine($"{aForm.Name}: {message}");

    /// <summary>
    /// Shows the picture full size on the tab control's "Fullscreen" page (made on first use,
    /// then reused; it holds one picture at a time, titled with its link) and selects that page.
    /// </summary>
    public static TabPage DrawFullscreenImageOnTabControl(this Form aForm, MetroTabControl tabControl, PictureBox pictureBox, string link)
    {
        TabPage page = tabControl.TabPages.Find(x => x.Tag != null && x.Tag.ToString() == "Fullscreen");
        if (page == null)
        {
            page = new TabPage { Tag = "Fullscreen", Name = "fullscreen", BackColor = tabControl.BackColor };
            tabControl.TabPages.Add(page);
        }
        // Removes the previous picture so the page holds only this one.
        page.Controls.Clear();
        page.Text = link;
        pictureBox.Dock = DockStyle.Fill;
        pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
        page.Controls.Add(pictureBox);
        tabControl.SelectedTab = page;
        return page;
    }

    public static bool IsFullScreen(this Form aForm) => aForm.FormBorderStyle == FormBorderStyle.None;
    public static bool IsZoomed(this Form aForm) => aForm.FormBorderStyle != FormBorderStyle.None && aForm.WindowState == FormWindowState.Maximized;
    public static void ToggleFullScreen(this Form aForm)
    {
        aForm.SuspendLayout();
        try
        {
            if (aForm.FormBorderStyle != FormBorderStyle.None)
            {
                uiFormFrames[aForm] = (aForm.WindowState, aForm.FormBorderStyle, aForm.Bounds);
                // Leaves the maximized state first so the bounds set below size the window itself.
                aForm.WindowState = FormWindowState.Normal;
                aForm.FormBorderStyle = FormBorderStyle.None;
                // Covers only the primary screen, whichever monitor the form was on.
                aForm.Bounds = Screen.PrimaryScreen.Bounds;
            }
            else
            {
                // A borderless form that never entered full screen through this method has no
                // saved frame, so it throws.
                if (uiFormFrames.TryGetValue(aForm, out var frame))
                {
                    aForm.WindowState = frame.Item1;
                    aForm.FormBorderStyle = frame.Item2;
                    aForm.Bounds = frame.Item3;
                }
                else
                    throw new KeyNotFoundException($"uiFormFrames[aForm]");
            }
        }
        finally
        {
            // Resumes layout and forces one pass so the border and bounds changes are laid out
            // together.
            aForm.ResumeLayout();
            aForm.PerformLayout();
        }
    }
}
