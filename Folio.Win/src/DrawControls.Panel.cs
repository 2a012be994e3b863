/*
 * Builds a PictureBox that acts as a panel from one procedure line's values and places it under a
 * parent chosen from shared state. It colours the panel and adopts already drawn controls whose
 * records name it as their parent, then registers it in the panel list of the current app. Its key
 * and click handlers restore the panel's app id from AccessibleName, look up that app's
 * AppComponents entries and queue a procedure id through
 * BaseCoreCtlr.CoreCtrl.queueProcedureLines2. Controls are only adopted if they were drawn before
 * the panel, because adoption searches lists that already exist.
 */
using Folio.SharedDataStructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using Folio.Win.CustomControls;

namespace Folio.Win
{
    public partial class DrawControls
    {
        /// <summary>
        /// Draws one panel and registers it. double1 to double4 give left, top, width and height,
        /// parent names the parent and objectName becomes the Tag. string4 is the visibility text.
        /// integer5 picks the parent path and colour mode. integer6 and integer7 use 20 and 21 to
        /// force enabled state and visibility. integer1 to integer3 are RGB in mode 5, and integer1
        /// is a colour record id in mode 4. double7 is an overriding colour record id.
        /// </summary>
        public void drawPanel2(int CommandID, int ApplicationID, int ProcedureID, int Id, SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string string1, string string2, string string4, Double double1, Double double2, Double double3, Double double4, Double double7, string parent, int objectID, int ParentID)
        {
            int sec = 0;
            int test = 0;
            sec = sec + 1;
            // Geometry, parent name, text and visibility are copied into shared statics, and the
            // rest of the method reads them back from there, not from the parameters.
            SharedDataStructures.drawPanelLeft = double1;
            SharedDataStructures.drawPanelTop = double2;
            SharedDataStructures.drawPanelWidth = double3;
            SharedDataStructures.drawPanelHeight = double4;
            SharedDataStructures.drawPanelParent = parent;
            SharedDataStructures.drawPanelText = objectName;
            SharedDataStructures.drawPanelVisibility = string4;
            // test drives two choices. 2 forces top-level parenting and 1 parents to a drawn
            // image. 3, 4 and 5 pick the background colour mode, and any other value gives white.
            test = integer5;
            if(ParentID > 0)
            {
                // A positive ParentID replaces the parent parameter with the resolved name of the
                // app's CommandID 6003 record whose ObjectID equals ParentID. The child loop below
                // treats 6003 as a panel record.
                SharedDataStructures.drawPanelParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
                Console.WriteLine(SharedDataStructures.drawPanelParent);
            }
            PictureBox newPanel = new System.Windows.Forms.PictureBox();
            // A top-level panel is one whose parent is "Main Form" or empty, or any panel drawn in
            // mode 2.
            if (SharedDataStructures.drawPanelParent.Equals("Main Form") || SharedDataStructures.drawPanelParent.Equals("") || test == 2)
            {
                // In coding mode the parent is NewPanel, unless NewPanel holds a Panel described
                // as "App Apps". If several match, the last one wins.
                if (SharedDataStructures.ifCoding == 1)
                {
                    newPanel.Parent = NewPanel;

                    foreach(Panel bbbb in NewPanel.Controls.OfType<Panel>())
                    {
                        if (bbbb.AccessibleDescription == "App Apps")
                        {
                            newPanel.Parent = bbbb;
                        }
                    }
                }
                else if (SharedDataStructures.appName == "Desktop")
                {
                    newPanel.Parent = LoginPanel;
                }
                else
                {
                    // The app's container is the CustomPanel in NewPanel2 whose Tag text equals
                    // the current app id. A container named "DesktopAppPanel" is used directly.
                    // Otherwise its "App Apps" child is used, and if there is none the panel keeps
                    // no parent.
                    CustomPanel xxxx = NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString());
                    if(xxxx.AccessibleName == "DesktopAppPanel")
                    {
                        newPanel.Parent = xxxx;
                    }
                    else
                    {
                        foreach (Panel bbbb in xxxx.Controls.OfType<Panel>())
                        {
                            if (bbbb.AccessibleDescription == "App Apps")
                            {
                                newPanel.Parent = bbbb;
                            }
                        }
                    }
                    
                }



            }
            else
            {
                if (test == 1)
                {
                    // Mode 1 parents to a drawn image looked up by ApplicationID and then by
                    // parent name. The dictionary indexers throw KeyNotFoundException if either
                    // key is absent.
                    newPanel.Parent = DrawImageAppProcedure2[ApplicationID][SharedDataStructures.drawPanelParent];
                }
                else
                {
                    // Otherwise the parent is a panel drawn earlier for ApplicationID whose Tag
                    // equals the parent name. If none is found the panel stays unparented but is
                    // still registered below.
                    if(DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out var appPanels))
                    {
                        PictureBox nameText2 = appPanels.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.drawPanelParent);
                        if (nameText2 != null)
                        {
                            newPanel.Parent = nameText2;
                        }
                    }
                }

            }


            // 20 disables and 21 enables. Any other value keeps the PictureBox default, which is
            // enabled.
            if (integer6 == 20)
            {
                newPanel.Enabled = false;
            }
            else if(integer6 == 21)
            {
                newPanel.Enabled = true;
            }

            // The int casts truncate toward zero, so a width of 10.7 becomes 10.
            newPanel.Size = new Size((int)SharedDataStructures.drawPanelWidth, (int)SharedDataStructures.drawPanelHeight);
            newPanel.Location = new Point((int)SharedDataStructures.drawPanelLeft, (int)SharedDataStructures.drawPanelTop);
            Console.WriteLine(integer1.ToString() + " " + integer2.ToString() + " " + integer3.ToString());
            // Mode 5 gives opaque RGB from integer1 to integer3. Color.FromArgb throws
            // ArgumentException if any value lies outside 0 to 255.
            if (test == 5)
            {
                newPanel.BackColor = Color.FromArgb(255, integer1, integer2, integer3);
            }
            else if (test == 3)
            {
                // Mode 3 gives alpha 0, a fully transparent colour.
                newPanel.BackColor = Color.FromArgb(0, 0, 0, 0);
            }
            else if (test == 4)
            {
                // In mode 4, integer1 is the ObjectID of a CommandID 9050 record. When integer1 is
                // 0 or below, no colour is set here and the control default stays.
                if (integer1 > 0)
                {
                    // The same record is searched once per channel. Double2 to Double5 become
                    // alpha, red, green and blue. Convert.ToInt32 rounds half to even, so 127.5
                    // gives 128 and 126.5 gives 126.
                    Double double22 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer1).Double2;
                    Double double23 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer1).Double3;
                    Double double24 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer1).Double4;
                    Double double25 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == integer1).Double5;
                    newPanel.BackColor = Color.FromArgb(Convert.ToInt32(double22), Convert.ToInt32(double23), Convert.ToInt32(double24), Convert.ToInt32(double25));
                }
            }
            else
            {
                newPanel.BackColor = Color.White;
            }


            // A positive double7 overrides any colour chosen above, using the 9050 record with
            // ObjectID Convert.ToInt32(double7). For example, 3.4 selects record 3.
            if (double7 > 0)
            {
                Double double12 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == Convert.ToInt32(double7)).Double2;
                Double double13 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == Convert.ToInt32(double7)).Double3;
                Double double14 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == Convert.ToInt32(double7)).Double4;
                Double double15 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == Convert.ToInt32(double7)).Double5;

                newPanel.BackColor = Color.FromArgb(Convert.ToInt32(double12), Convert.ToInt32(double13), Convert.ToInt32(double14), Convert.ToInt32(double15));
            }

            // A panel with this exact text gets LightCoral, which overrides both earlier colour
            // steps.
            if (SharedDataStructures.drawPanelText == "Procedure Items Group Background")
            {
                newPanel.BackColor = System.Drawing.Color.LightCoral;
            }
           
            newPanel.BackgroundImageLayout = ImageLayout.Stretch;
            // The Tag holds the panel text. Child lookups, later parent lookups by other panels,
            // and both event handlers find this panel's records by this Tag.
            newPanel.Tag = SharedDataStructures.drawPanelText;

                // integer7 20 or 21 overrides string4. Otherwise the panel is hidden only when
                // string4 equals "false" ignoring case, and any other text shows it.
                if (integer7 == 20)
                {
                    SharedDataStructures.drawPanelVisibility = "false";
                }
                else if (integer7 == 21)
                {
                    SharedDataStructures.drawPanelVisibility = "true";
                }
                if (SharedDataStructures.drawPanelVisibility.ToLower().Equals("false"))
                {
                    newPanel.Visible = false;
                }
                else
                {
                    newPanel.Visible = true;

                }

            

                newPanel.BringToFront();
            // AccessibleName stores the app id as text. The handlers parse it back with
            // Convert.ToInt32 to make this panel's app current, and child lookups compare against
            // it too.
            newPanel.AccessibleName = SharedDataStructures.publishedApID.ToString(); ;
            newPanel.PreviewKeyDown += new PreviewKeyDownEventHandler(panelOnKeyDown);
            newPanel.MouseClick += Panel_MouseClick;
            newPanel.MouseLeave += AllControls_MouseLeave;
            Console.WriteLine(objectID);
            List<ProcedurelinesClass> gettingLine = null;
            // Children are records with ProcedureID -1 and a positive ProcedureLine whose parent
            // string equals the panel text. When objectID is nonzero, records whose ParentID
            // equals objectID also count.
            if (objectID != 0)
            {
                gettingLine = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => (x.ProcedureID == -1 && x.ProcedureLine > 0 && x.parent == SharedDataStructures.drawPanelText) || x.ProcedureID == -1 && x.ProcedureLine > 0 && x.ParentID == objectID).ToList();

            }
            else
            {
                gettingLine = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].Where(x => x.ProcedureID == -1 && x.ProcedureLine > 0 && x.parent == SharedDataStructures.drawPanelText).ToList();

            }
            
            
           
            
                if (gettingLine != null)
                {
                    
                    foreach (ProcedurelinesClass gettingLine2 in gettingLine)
                    {
                        int lineCommandID = gettingLine2.CommandID;
                        Console.WriteLine("controls on panel: " + lineCommandID + " name: " + gettingLine2.objectNameResolved);
                        // The command id picks which list of drawn controls to search: 6002
                        // labels, 6003 panels, 6004 textboxes, 6010 custom comboboxes, 6019
                        // listboxes, 6020 image listboxes and 6001 images. A control matches on
                        // Tag and on app id. Adding a control moves it from its previous parent
                        // into this panel, and Control.ControlCollection.Add ignores a null, so an
                        // unmatched record adds nothing.
                        if (lineCommandID == 6002)
                        {
                            newPanel.Controls.Add(DrawLabelAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                        }
                        else if (lineCommandID == 6003 && gettingLine2.objectNameResolved != SharedDataStructures.drawPanelText)
                        {
                            if(DrawPanelAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
                            {
                                newPanel.Controls.Add(DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                            }
                        }
                        else if (lineCommandID == 6004)
                        {
                            newPanel.Controls.Add(DrawTextboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                        }
                        else if (lineCommandID == 6010)
                        {
                            if(DrawCustomComboboxAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
                            {
                                newPanel.Controls.Add(DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                            }
                        }
                        else if (lineCommandID == 6019)
                        {
                            newPanel.Controls.Add(DrawListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                        }
                        else if (lineCommandID == 6020)
                        {
                            newPanel.Controls.Add(DrawImageListboxAppProcedureListBox.FirstOrDefault(x => x.Tag.ToString() == gettingLine2.objectNameResolved && Convert.ToInt32(x.AccessibleName) == SharedDataStructures.publishedApID));
                        }
                        else if (lineCommandID == 6001 && DrawImageAppProcedure2.ContainsKey(SharedDataStructures.publishedApID) && DrawImageAppProcedure2[SharedDataStructures.publishedApID].ContainsKey(gettingLine2.objectNameResolved))
                        {
                            // Images are kept per app in a dictionary keyed by name, so the key
                            // check in the condition guarantees a match here.
                            newPanel.Controls.Add(DrawImageAppProcedure2[SharedDataStructures.publishedApID].FirstOrDefault(x => x.Key == gettingLine2.objectNameResolved).Value);
                        }
                    }
                }
            
            
           


                sec = sec - 1;


                // Registration is keyed by the current published app id, and the list is created
                // on that app's first panel. The parent lookup above is keyed by ApplicationID
                // instead.
                if (!DrawPanelAppProcedureListBox.ContainsKey(SharedDataStructures.publishedApID))
                {
                    DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID] = new List<PictureBox>();
                }
                DrawPanelAppProcedureListBox[SharedDataStructures.publishedApID].Add(newPanel);
            
        }


        /// <summary>
        /// Clears any border when the mouse leaves. The cast assumes the handler is only attached
        /// to PictureBox controls, as drawPanel2 does.
        /// </summary>
        private void AllControls_MouseLeave(object sender, EventArgs e)
        {
            ((PictureBox)sender).BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// Maps a key pressed on a focused panel to a procedure id and queues it. The id comes
        /// first from the app-wide panel component, then from the panel's own component.
        /// </summary>
        private void panelOnKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            String panelTag = "";

            PictureBox panel = (PictureBox)sender;
            panelTag = panel.Tag.ToString();

            // Makes the panel's app current before searching components, because both lookups
            // filter on publishedApID.
            SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
            SharedDataStructures.AppID = SharedDataStructures.publishedApID;
            int test2 = 0;
            int test3 = 0;
            int specialKeyCheck = 0; //2 = control

            // The app-wide entry is the "AppPanel2" component of type "AppPanel". If its key map
            // holds the pressed key, the mapped procedure id and its OnSpecialKey value are taken.
            AppComponents break2 = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == "AppPanel2" && x.ComponentType == "AppPanel" && x.AppID == SharedDataStructures.publishedApID);
            if (break2 != null && break2.OnKeyDownKeyValuePair != null)
            {
                SharedDataStructures.AppID = break2.AppID;
                SharedDataStructures.publishedApID = break2.AppID;
                if (break2.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                {
                    test2 = break2.OnKeyDownKeyValuePair[e.KeyValue];
                    test3 = e.KeyValue;
                    specialKeyCheck = break2.OnSpecialKey;
                }

                int test15 = e.KeyValue;
                Convert.ToInt32(test15.ToString());
                test15.ToString();
            }

            // The panel's own "Panel" component is found by Tag. A key match here replaces the
            // procedure id but keeps specialKeyCheck from the app-wide entry.
            break2 = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == panelTag && x.ComponentType == "Panel" && x.AppID == SharedDataStructures.publishedApID);
            if (break2 != null && break2.OnKeyDownKeyValuePair != null)
            {
                SharedDataStructures.AppID = break2.AppID;
                SharedDataStructures.publishedApID = break2.AppID;
                if (break2.OnKeyDownKeyValuePair.ContainsKey(e.KeyValue))
                {
                    test2 = break2.OnKeyDownKeyValuePair[e.KeyValue];
                    test3 = e.KeyValue;
                }

                int test15 = e.KeyValue;
                Convert.ToInt32(test15.ToString());
                test15.ToString();
                String test25 = break2.String2;
            }

            // With specialKeyCheck 2 the call is queued only while Control is held, and other
            // positive values queue nothing. With 0, a matched key is queued directly. For
            // example, a map {13: 57} and Enter queues procedure 57 with zeros for the other
            // arguments.
            if (specialKeyCheck > 0)
            {
                if (specialKeyCheck == 2)
                {
                    if (e.Control)
                    {
                        if (e.KeyValue == test3)
                        {
                            BaseCoreCtlr.CoreCtrl.queueProcedureLines2(test2, 0, 0);

                        }
                    }
                }
            }
            else
            {
                if (e.KeyValue == test3)
                {
                    BaseCoreCtlr.CoreCtrl.queueProcedureLines2(test2, 0, 0);

                }
            }


        }

        /// <summary>
        /// Handles left clicks only. It makes the panel's app current, clears tab stops on other
        /// apps, stores the click position and queues the panel's onClick procedure.
        /// </summary>
        private static void Panel_MouseClick(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {

                PictureBox panel = (PictureBox)sender;
                int test2 = 0;
                // The panel's app id becomes current in three shared fields. ifCoding is taken
                // from the AppType of the registry entry whose RunningID matches that id.
                SharedDataStructures.publishedApID = Convert.ToInt32(panel.AccessibleName);
                SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
                SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
                SharedDataStructures.ifCoding = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppType;
                // Focusing the panel lets later key presses reach panelOnKeyDown through
                // PreviewKeyDown.
                panel.FindForm().ActiveControl = panel;

                if (e.Button == MouseButtons.Left)
                {
                    // TabstopTab is called with false on every visible app container in NewPanel2
                    // that belongs to a different app. Null entries are skipped.
                    for (int s = 0; s < NewPanel2.Count; s++)
                    {
                        if (NewPanel2[s] != null)
                        {
                            if (NewPanel2[s].Visible && NewPanel2[s].Tag.ToString() != SharedDataStructures.publishedApID.ToString())
                            {
                                TabstopTab(NewPanel2[s], false);
                            }
                        }
                    }
                }





                // The panel's component is matched by Tag, type "Panel" and thisAppID. A nonzero
                // onClick supplies the procedure id to queue.
                AppComponents break2 = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == panel.Tag.ToString() && x.ComponentType == "Panel" && x.AppID == SharedDataStructures.thisAppID);

                if (break2 != null)
                {
                    Console.WriteLine(break2.onClick);
                    Console.WriteLine(break2.Integer5);
                    if (break2.onClick != 0)
                    {

                        test2 = break2.onClick;
                    }

                    if (break2.Integer4 != 0)
                    {
                        String String4 = break2.MouseCursorVariableX.ToString();


                    }
                    if (break2.Integer5 != 0)
                    {
                        String String5 = break2.MouseCursorVariableY.ToString();


                    }

                    // PointToClient turns the screen cursor into panel coordinates. For a panel at
                    // screen (100,50) and a cursor at (130,70), X is 30 and Y is 20. X is written
                    // to the app variable named String1 and Y to the one named String2.
                    int test3 = panel.PointToClient(Cursor.Position).Y;
                    int test4 = panel.PointToClient(Cursor.Position).X;
                    int test5 = Cursor.Position.X;
                    FolioSql.UpdateToAppVariable<int>(break2.String1, test4, SharedDataStructures.publishedApID, 1, false);
                    FolioSql.UpdateToAppVariable<int>(break2.String2, test3, SharedDataStructures.publishedApID, 1, false);

                }
                // For the panel with this tag, message boxes show the procedure id before queueing
                // and "finished call" after it.
                if (panel.Tag.ToString() == "Image Modify: Go To Effects Options")
                {
                    MessageBox.Show(test2.ToString());
                }
                if (test2 != 0)
                {
                    // Queued under the shared lock with the app id as the third argument, while
                    // the key handler passes 0 there.
                    lock (SharedDataStructures.__lockObj)
                    {
                        BaseCoreCtlr.CoreCtrl.queueProcedureLines2(test2, 0, SharedDataStructures.publishedApID);
                    }
                    if (panel.Tag.ToString() == "Image Modify: Go To Effects Options")
                    {
                        MessageBox.Show("finished call");
                    }
                }

            }



        }

    }
}
