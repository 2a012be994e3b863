/*
 * Creates a PdfiumViewer control for a draw-PDF procedure line, places it on a host control and
 * registers it in a shared list. drawPDF2 takes position and size from the double arguments and
 * resolves a host name from parent or from a parent procedure line. It then picks the host panel
 * based on coding mode, the app name and the published app ID. Enable and visibility flags come
 * from integer6, integer7 and string4, and the visibility setting is written to
 * SharedDataStructures.drawimageVisibility and stays there after the call.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Folio.SharedDataStructure;
using Folio.Win;
using System.Web;
using Folio.Win.CustomControls;
using PdfiumViewer;

namespace Core
{
    class DrawPDF : BaseCore
    {
        public DrawPDF(CoreForm aCoreForm) : base(aCoreForm)
        {     
        }

        public static void drawPDF2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName,
                                            int integer1,
                                            int integer2,
                                            int integer3,
                                            int integer4,
                                            int integer5,
                                            int integer6,
                                            int integer7,
                                            string string1,
                                            string string2,
                                            string string4,
                                            double double1,
                                            double double2,
                                            double double3,
                                            double double4,
                                            string parent,
                                            int ParentID)
        {
            double x = 0;
            string top = "";
            double y = 0;
            double width = 0;
            double height = 0;
            string objecturl = "";


                
            Console.WriteLine(SharedDataStructures.AppID.ToString() + "!!" + CommandID.ToString() + "!!" + ApplicationID.ToString() + "!!" + Id.ToString());
            
            x = double1;
            y = double2;
            width = double3;
            height = double4;
            objecturl = objectName;
            SharedDataStructures.drawimageVisibility = string4;
         

            top = parent;
            // A positive ParentID replaces the parent name with the objectNameResolved of this
            // published app's procedure line whose ProcedureID is -1, CommandID is 6003 and
            // ObjectID equals ParentID.
            if (ParentID > 0)
            {
                var drawParentPdfProcEvents = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(p => (p.ProcedureID == -1) && ( p.CommandID == 6003 && p.ObjectID == ParentID)).FirstOrDefault();
                top = drawParentPdfProcEvents.objectNameResolved;
                Console.WriteLine(top);
            }
            

            PdfViewer drawPdfProcEvents = new PdfViewer();
            // An empty name or "Main Form" puts the viewer directly on an app panel; any other
            // name is treated as the Tag of a PictureBox.
            if (top.Equals("Main Form") || top.Equals("") )
            {
              
                if (SharedDataStructures.ifCoding == 1)
                {
                    // The loop does not stop at the first match, so if several child panels are
                    // described as "App Apps", the last one becomes the parent.
                    foreach (Panel panel in Folio.Win.DrawControls.NewPanel.Controls.OfType<Panel>())
                    {
                        if (panel.AccessibleDescription == "App Apps")
                        {
                            drawPdfProcEvents.Parent = panel;
                        }
                    }
                }
                else
                {
                    
                    // check if user is using the framework to log in then show custom login panel
                    if (SharedDataStructures.appName == "Desktop")
                    {
                        drawPdfProcEvents.Parent = Folio.Win.DrawControls.LoginPanel;

                       
                    }
                    else
                    {
                        // Each app has its own panel in NewPanel2, tagged with its app ID; the
                        // viewer goes on the "App Apps" panel inside the panel for the published
                        // app.
                        var defaultAppPanel = Folio.Win.DrawControls.NewPanel2.Where(p => p.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).FirstOrDefault();
                        foreach (Panel panel in defaultAppPanel.Controls.OfType<Panel>())
                        {
                            if (panel.AccessibleDescription == "App Apps")
                            {
                                drawPdfProcEvents.Parent = panel;
                            }
                        }
                    }

                }
            }
            else
            {
                List<PictureBox> drawPdfAppPicBoxList;
                // If no PictureBox list exists for ApplicationID, or none is tagged with the name,
                // Parent stays unset, yet the viewer is still configured and added to the list
                // below.
                if (Folio.Win.DrawControls.DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out drawPdfAppPicBoxList))
                {
                    var drawPdfAppPicBoxes = drawPdfAppPicBoxList.Where(p => p.Tag.ToString() == top).FirstOrDefault();
                    if (drawPdfAppPicBoxes != null)
                    {
                        drawPdfProcEvents.Parent = drawPdfAppPicBoxes;
                    }
                }
            }


            // A value of 20 disables the viewer and 21 enables it; any other value keeps the
            // control's default.
            if (integer6 == 20)
            {
                drawPdfProcEvents.Enabled = false;
            }
            else if (integer6 == 21)
            {
                drawPdfProcEvents.Enabled = true;
            }

            drawPdfProcEvents.Visible = true;
            // The casts truncate toward zero, so a width of 120.9 becomes 120 pixels.
            drawPdfProcEvents.Size = new Size((int)width, (int)height);
            drawPdfProcEvents.Location = new Point((int)x, (int)y);

            drawPdfProcEvents.ShowToolbar = false;
     

            // integer7 overrides string4: 20 forces "false", 21 forces "true", and any other value
            // keeps the string4 value stored above.
            if (integer7 == 20)
            {
                SharedDataStructures.drawimageVisibility = "false";
            }
            else if (integer7 == 21)
            {
                SharedDataStructures.drawimageVisibility = "true";
            }

            // Only a case-insensitive "false" hides the viewer; any other text, such as "0" or
            // "hidden", leaves it visible.
            if (SharedDataStructures.drawimageVisibility.ToLower().Equals("false"))
            {
                drawPdfProcEvents.Visible = false;
            }
            else
            {
                drawPdfProcEvents.Visible = true;

            }

            // Tag holds the object name and AccessibleName holds the published app ID, so entries
            // in the shared list can be told apart by object and app.
            drawPdfProcEvents.Tag = objectName;
            drawPdfProcEvents.AccessibleName = SharedDataStructures.publishedApID.ToString();
            drawPdfProcEvents.BringToFront();

            drawPdfProcEvents.BackColor = Color.LightGray;

            Folio.Win.DrawControls.DrawPdfControlAppProcedureListBox.Add(drawPdfProcEvents);



        }

    }
}
