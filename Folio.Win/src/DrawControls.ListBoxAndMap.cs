/*
 * Builds runtime controls from the parameters of a procedure line: a custom bitmap list box and a
 * GMap.NET map. It also handles clicks on labels and list boxes by queuing procedures through the
 * core controller. Each draw method resolves a parent name, optionally from a procedure line
 * referenced by ParentID. It then picks a host panel or picture box from shared state such as
 * ifCoding, appName and publishedApID, applies position, size, enabled and visibility codes, and
 * appends the control to a shared list. The click handlers read the app ID back from the control's
 * AccessibleName and the component name from its Tag, so both must have been set when the control
 * was drawn. The file also tracks the WebView2 on the selected tab and downloads bytes over HTTP.
 */
using Folio.SharedDataStructure;
using Folio.Win.CustomControls;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using MetroFramework.Controls;
using System.Data.SQLite;
using System.Net.Http;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Label = System.Windows.Forms.Label;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Folio.Win
{
	public partial class DrawControls
	{
		/// <summary>
		/// Handles a label click. It stamps the time, copies the label's AccessibleName into every
		/// current-app ID global, and on a left button queues the label's onClick procedure if its
		/// component record has a nonzero one. The cast of e to MouseEventArgs requires this to be
		/// wired to an event that supplies mouse data; otherwise it throws InvalidCastException.
		/// </summary>
		public void labelClickProcedure2(object sender, EventArgs e)
		{
			Int32 onClick = 0;
			Label? lbl = (Label?)sender;
			MouseEventArgs mouseEvent = (MouseEventArgs)e;
			SharedDataStructures.timeStamp = SharedLogics.GetTimestamp(DateTime.Now);
			SharedDataStructures.publishedApID = Convert.ToInt32(lbl.AccessibleName);
			SharedDataStructures.thisAppID = SharedDataStructures.publishedApID;
			SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;
			// ifCoding comes from the registry entry whose RunningID matches the clicked app, and
			// the draw methods later read it to choose the parent container.
			SharedDataStructures.ifCoding = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).AppType;

			Form? pform = lbl.FindForm();
			pform.ActiveControl = lbl;

			if (mouseEvent.Button == MouseButtons.Left)
			{
				// The component is matched by the label's Tag, which must hold the component name,
				// and only among Label records of the current app.
				AppComponents? apcomp = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == lbl.Tag.ToString() && x.ComponentType == "Label" && x.AppID == SharedDataStructures.publishedApID);
				if (apcomp != null)
				{
					SharedDataStructures.AppID = apcomp.AppID;
					if (apcomp.onClick != 0)
					{
						onClick = apcomp.onClick;
					}
				}
				if (onClick != 0)
				{
					// Queuing happens under the shared lock, passing the onClick procedure and the
					// app ID taken from the label.
					lock (SharedDataStructures.__lockObj)
					{
						Folio.SharedDataStructure.BaseCoreCtlr.CoreCtrl.queueProcedureLines2(onClick, 0, SharedDataStructures.publishedApID);
					}
				}
			}
		}

		/// <summary>
		/// Parameter roles as used below: double1–double4 are X, Y, width and height, and double5
		/// optionally references a font line. double6 and double7 reference colour lines for the
		/// background and item brushes. integer4 1 turns on the vertical bar, integer5 selects
		/// picture-box parenting when 0, and integer6 and integer7 are enable and visibility codes.
		/// string2 is the font name and string4 is the visibility text.
		/// </summary>
		public void drawCustomListbox(int CommandID, int ApplicationID, int ProcedureID, int Id,
		SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4,
		int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2,
		double double3, double double4, double double5, double double6, double double7, string parent, int ParentID)
		{
			double X = 0;
			double Y = 0;
			double W = 0;
			double H = 0;
			string fontVal = "";
			string drawParent = "";
			string? objName = "";
			float fontSize = 0;
			int fontR = 0;
			int fontG = 0;
			int fontB = 0;
			string fontName = "";
			int fontFound = 0;
			int fontID = 0;
			string fontStyleStr = "";

			fontVal = string2;
			drawParent = parent;
			objName = objectName;
			fontStyleStr = string4;
			fontID = integer5;
			X = double1;
			Y = double2;
			W = double3;
			H = double4;

			// A positive ParentID replaces the passed parent name with the objectNameResolved of
			// the matching line, so the caller's parent argument is then ignored.
			if (ParentID > 0)
			{
				// lookup component name
				drawParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
				Console.WriteLine(drawParent);
			}

			// Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 gives 2 and
			// 3.5 gives 4. A positive result replaces the font name from string2.
			int font_int2 = Convert.ToInt32(double5);
			if (font_int2 > 0)
			{
				fontVal = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == font_int2).objectNameResolved;
				Console.WriteLine(fontVal);
			}

			string FontValue2 = fontVal;


			int tmpIntFont = 0;
			string? fontwhat = "";
			// Font record fields: Integer1 indexes fontNameDictionary, Integer2–Integer4 are the
			// RGB text colour, Double1 is the point size, String1 is the face name and String2
			// holds the style letters.
			var FontDetailsOBJ = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == FontValue2 && x.AppID == ApplicationID && x.ComponentType == "Font");
			if (FontDetailsOBJ != null) {
				tmpIntFont	= FontDetailsOBJ.Integer1;
				fontR		= FontDetailsOBJ.Integer2;
				fontG		= FontDetailsOBJ.Integer3;
				fontB		= FontDetailsOBJ.Integer4;
				fontSize	= Convert.ToSingle(FontDetailsOBJ.Double1);
				fontName	= FontDetailsOBJ.String1;
				fontwhat	= FontDetailsOBJ.String2;
				fontFound ++;

				// A non-empty dictionary overrides String1, and a missing Integer1 key throws
				// KeyNotFoundException.
				if (SharedDataStructures.fontNameDictionary.Count > 0)
				{
					fontName = SharedDataStructures.fontNameDictionary[tmpIntFont];
				}
			}
			// Style letters must appear exactly in these orders ("BIU", "BI", and so on). Any
			// other string leaves the fontStyle field at whatever the previous call set.
			if (fontwhat == "")
			{
				fontStyle = FontStyle.Regular;
			}
			else if (fontwhat == "BIU")
			{
				fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
			}
			else if (fontwhat == "BI")
			{
				fontStyle = FontStyle.Bold | FontStyle.Italic;
			}
			else if (fontwhat == "BU")
			{
				fontStyle = FontStyle.Bold | FontStyle.Underline;
			}
			else if (fontwhat == "IU")
			{
				fontStyle = FontStyle.Italic | FontStyle.Underline;
			}
			else if (fontwhat == "B")
			{
				fontStyle = FontStyle.Bold;
			}
			else if (fontwhat == "I")
			{
				fontStyle = FontStyle.Italic;
			}
			else if (fontwhat == "U")
			{
				fontStyle = FontStyle.Underline;
			}
			CustomBitmapListbox NewCustomBitListBox = new CustomBitmapListbox();
			// "Main Form" or an empty name places the list box in the current app's container
			// rather than inside a named picture box.
			if (drawParent.Equals("Main Form") || drawParent.Equals(""))
			{

				if (SharedDataStructures.ifCoding == 1)
				{
					// When several inner panels are tagged "App Apps", the last one wins; with
					// none, Parent stays unset.
					foreach (var innerPanel in NewPanel.Controls.OfType<Panel>())
					{
						if (innerPanel.AccessibleDescription == "App Apps")
							NewCustomBitListBox.Parent = innerPanel;
					}
				}
				else
				{
					if (SharedDataStructures.appName == "Desktop")
					{
						NewCustomBitListBox.Parent = LoginPanel;
					}
					else
					{
						// This path requires NewPanel2 to contain a panel whose Tag equals the
						// current app ID.
						foreach (var innerPanel in NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString()).Controls.OfType<Panel>())
						{
							if (innerPanel.AccessibleDescription == "App Apps")
								NewCustomBitListBox.Parent = innerPanel;
						}
					}
				}
			}
			else
			{
				List<PictureBox>? drawPanelPicBox = new List<PictureBox>();
				// A named parent is used only when integer5 is 0. It is looked up among picture
				// boxes registered for ApplicationID by matching Tag, and no parent is set when
				// none matches.
				if (integer5 == 0)
				{
					if (DrawPanelAppProcedureListBox.TryGetValue(ApplicationID, out drawPanelPicBox))
					{
						var tmpPicBox = drawPanelPicBox.FirstOrDefault(x => x.Tag.ToString() == drawParent);
						if (tmpPicBox != null)
						{
							NewCustomBitListBox.Parent = tmpPicBox;
						}
					}
				}
			}
			if (integer5 == 1)
			{
				NewCustomBitListBox.BlueLineFlag = true;
			}
			if (integer4 == 1)
			{
				NewCustomBitListBox.VerticalBar = true;
			}
			// The double coordinates are truncated by the casts, so 10.9 becomes 10.
			NewCustomBitListBox.ControlWidth = (int)W;
			NewCustomBitListBox.ControlHeight = (int)H;
			NewCustomBitListBox.BlueLineFlag = false;
			NewCustomBitListBox.DrawHighlightRectRadius = 0;
			NewCustomBitListBox.Location = new Point((int)X, (int)Y);
			// Code 20 disables and 21 enables; any other value keeps the control's default.
			if (integer6 == 20)
			{
				NewCustomBitListBox.Enabled = false;
			}
			else if (integer6 == 21)
			{
				NewCustomBitListBox.Enabled = true;
			}

			// integer7 overrides string4. Only "false", compared case-insensitively, hides the
			// control; anything else, including empty text, shows it.
			if (integer7 == 20)
			{
				fontStyleStr = "false";
			}
			else if (integer7 == 21)
			{
				fontStyleStr = "true";
			}
			if (fontStyleStr.ToLower().Equals("false"))
			{
				NewCustomBitListBox.Visible = false;
			}
			else
			{
				NewCustomBitListBox.Visible = true;
			}

			// The brush and font are replaced only when a font record was found; otherwise the
			// control keeps its own defaults.
			if (fontFound != 0)
			{
				NewCustomBitListBox.DrawBrush = new SolidBrush(Color.FromArgb(fontR, fontG, fontB));
				NewCustomBitListBox.DrawTextFont = new Font(fontName, fontSize, fontStyle);
			}

			// Double2 to Double5 of the referenced colour line are truncated to ints and passed in
			// that order to Color.FromArgb. Each must lie in 0–255 or it throws ArgumentException.
			if (double7 > 0)
			{
				double itemTransR = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double7).Double2;
				double itemTransG = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double7).Double3;
				double itemTransB = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double7).Double4;
				double itemTransA = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double7).Double5;
				NewCustomBitListBox.ItemTransBrush = new SolidBrush(Color.FromArgb((int)itemTransR, (int)itemTransG, (int)itemTransB, (int)itemTransA));
			}
			
			if (double6 > 0)
			{
				double backR = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double2;
				double backG = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double3;
				double backB = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double4;
				double backA = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9050 && x.ObjectID == double6).Double5;
				NewCustomBitListBox.BackgroundBrush = new SolidBrush(Color.FromArgb((int)backR, (int)backG, (int)backB, (int)backA));
			}
			NewCustomBitListBox.BringToFront();
			// Tag and AccessibleName are what listboxOnChange reads back to find the component
			// record and the app ID.
			NewCustomBitListBox.Tag = objName;
			NewCustomBitListBox.AccessibleName = SharedDataStructures.publishedApID.ToString();
			NewCustomBitListBox.MouseClick += new MouseEventHandler(listboxOnChange);
			// Controls are collected here and not added to the form directly, apart from the
			// Parent assignment above.
			DrawListboxAppProcedureListBox.Add(NewCustomBitListBox);
		}

		/// <summary>
		/// Handles a left click on a drawn list box. A click flagged by isDoubleClick is skipped,
		/// and the flag is cleared after every left click, so only one click is suppressed.
		/// </summary>
		private void listboxOnChange(object sender, MouseEventArgs e)
		{
			int onChange = 0;
			int flag = 0;
			if (e.Button == MouseButtons.Left)
			{
				if (!isDoubleClick)
				{
					CustomBitmapListbox list = (CustomBitmapListbox)sender;
					string selected_val = "";

					SharedDataStructures.publishedApID = Convert.ToInt32(list.AccessibleName);
					SharedDataStructures.AppID = SharedDataStructures.publishedApID;
					SharedDataStructures.GlobalPublishedApID = SharedDataStructures.publishedApID;

					Form? pform = list.FindForm();
					pform.ActiveControl = list;

					// A negative HighlightItemIndex means nothing is highlighted. In that case no
					// record is updated and no procedure is queued.
					int selectedIndex = list.HighlightItemIndex;
					if (selectedIndex >= 0)
					{
						selected_val = list.SelectedItem.ToString();
						SharedDataStructures.temporyListBoxSelectedItem = selected_val;
						flag++;
					}
					if (flag != 0)
					{
						// Every matching Listbox record gets the selected text in String3 and its
						// index in Integer1, so later reads of the component see the current
						// selection.
						SharedDataStructures.AppComponentsList.Where(x => x.ComponentName == list.Tag.ToString() && x.AppID == SharedDataStructures.publishedApID && x.ComponentType == "Listbox").ToList()
							.ForEach(c =>
							{
								c.String3 = selected_val;
								c.Integer1 = selectedIndex;
							});

						AppComponents? apcomp = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == list.Tag.ToString() && x.ComponentType == "Listbox" && x.AppID == SharedDataStructures.publishedApID);
						if (apcomp != null)
						{
							SharedDataStructures.AppID = apcomp.AppID;
							if (apcomp.OnChange != 0)
							{
								onChange = apcomp.OnChange;
							}
						}
						// publishedApID is reset to the component's AppID before queuing, and
						// zeros fill the remaining arguments.
						if (onChange != 0)
						{
							SharedDataStructures.publishedApID = SharedDataStructures.AppID;
							Folio.SharedDataStructure.BaseCoreCtlr.CoreCtrl.queueProcedureLines2(onChange, 0, 0);
						}
					}
				}
				// Cleared for both handled and skipped clicks.
				isDoubleClick = false;
			}
		}

		/// <summary>
		/// Creates a GMap control from a procedure line. double1–double4 are rounded with
		/// Convert.ToInt32 (10.5 gives 10, 11.5 gives 12), string4 is stored globally in
		/// drawimageVisibility, and integer5 picks the overlay mode.
		/// </summary>
		public void drawMap(int CommandID, int ApplicationID, int ProcedureID, int Id,
		SQLiteConnection localConnection, string objectName, int integer1, int integer2, int integer3, int integer4,
		int integer5, int integer6, int integer7, string string1, string string2, string string4, double double1, double double2,
		double double3, double double4, string parent, int ParentID)
		{
			int X = 0;
			int Y = 0;
			int W = 0;
			int H = 0;
			string drawParent = "";
			string? visibility = null;
			int overlay = 0;
			string? objName = "";

			X = Convert.ToInt32(double1);
			Y = Convert.ToInt32(double2);
			W = Convert.ToInt32(double3);
			H = Convert.ToInt32(double4);
			drawParent = parent;
			objName = objectName;
			SharedDataStructures.drawimageVisibility = string4;
			overlay = integer5;

			if (ParentID > 0)
			{
				// lookup component name
				drawParent = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 6003 && x.ObjectID == ParentID).objectNameResolved;
				Console.WriteLine(drawParent);
			}
			GMapControl NewGoogleMapControl = new GMapControl();
			// Overlay mode 2 forces form-level placement even when a parent name is given.
			if (drawParent.Equals("Main Form") || drawParent.Equals("") || overlay == 2 /*Overlay an object on a Form Directly*/)
			{
				if (SharedDataStructures.ifCoding == 1)
				{
					// The map starts on NewPanel and moves to the last "App Apps" inner panel if
					// one exists.
					NewGoogleMapControl.Parent = NewPanel;
					foreach (var innerPanel in NewPanel.Controls.OfType<Panel>())
					{
						if (innerPanel.AccessibleDescription == "App Apps")
							NewGoogleMapControl.Parent = innerPanel;
					}
				}
				else
				{
					if (SharedDataStructures.appName == "Desktop")
					{
						NewGoogleMapControl.Parent = LoginPanel;
					}
					else
					{
						var cpanel = NewPanel2.FirstOrDefault(x => x.Tag.ToString() == SharedDataStructures.publishedApID.ToString());
						// A container named "DesktopAppPanel" hosts the map directly instead of
						// through an inner panel.
						if (cpanel.AccessibleName == "DesktopAppPanel")
						{
							NewGoogleMapControl.Parent = cpanel;
						}
						else
						{
							foreach (var innerPanel in cpanel.Controls.OfType<Panel>())
							{
								if (innerPanel.AccessibleDescription == "App Apps")
									NewGoogleMapControl.Parent = innerPanel;
							}
						}
					}
				}
			}
			else if (overlay == 1/*Overlay an object on a Picturebox*/)
			{
				// Overlay mode 1 indexes by ApplicationID and then by parent name, and a missing
				// key at either level throws KeyNotFoundException.
				NewGoogleMapControl.Parent = DrawImageAppProcedure2[ApplicationID][drawParent];
			}
			else
			{
				List<PictureBox>? drawPanelPicBox = new List<PictureBox>();
				// Unlike the list box, this lookup is keyed by publishedApID rather than by
				// ApplicationID.
				if (DrawPanelAppProcedureListBox.TryGetValue(SharedDataStructures.publishedApID, out drawPanelPicBox))
				{
					var tmpPicBox = drawPanelPicBox.FirstOrDefault(x => x.Tag.ToString() == drawParent);
					if (tmpPicBox != null)
					{
						NewGoogleMapControl.Parent = tmpPicBox;
					}
				}
			}

			if (integer6 == 20)
			{
				NewGoogleMapControl.Enabled = false;
			}
			else if (integer6 == 21)
			{
				NewGoogleMapControl.Enabled = true;
			}
			// The provider, start position and zoom are fixed. Zoom is limited to 1–18, starts at
			// 10, and the mouse wheel can change it.
			NewGoogleMapControl.MapProvider = BingMapProvider.Instance;
			NewGoogleMapControl.Position = new GMap.NET.PointLatLng(51.478, 0.0014);
			NewGoogleMapControl.Size = new System.Drawing.Size(W, H);
			NewGoogleMapControl.Location = new Point(X, Y);
			NewGoogleMapControl.MinZoom = 1;
			NewGoogleMapControl.MaxZoom = 18;
			NewGoogleMapControl.Zoom = 10;
			NewGoogleMapControl.MouseWheelZoomEnabled = true;
			Console.WriteLine(integer1.ToString() + " " + integer2.ToString() + " " + integer3.ToString());
			NewGoogleMapControl.Tag = objName;

			// Visibility comes only from integer7 here. With any other code visibility stays null
			// and the map is shown.
			if (integer7 == 20)
			{
				visibility = "false";
			}
			else if (integer7 == 21)
			{
				visibility = "true";
			}
			if (visibility != null && visibility.ToLower().Equals("false"))
			{
				NewGoogleMapControl.Visible = false;
			}
			else
			{
				NewGoogleMapControl.Visible = true;
			}
			NewGoogleMapControl.BringToFront();
			NewGoogleMapControl.AccessibleName = SharedDataStructures.publishedApID.ToString();
			// No click handler is attached, so clicks on the map queue no procedures.
			DrawMapAppProcedureListBox.Add(NewGoogleMapControl);
		}

		/// <summary>
		/// Keeps webView21 pointing at the first WebView2 on the newly selected tab. Tabs without
		/// one leave the previous reference in place.
		/// </summary>
		private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{

			MetroTabControl tmpTabControl = (MetroTabControl)sender;
			TabPage? selectedTab = tmpTabControl.SelectedTab;
			if (selectedTab != null)
			{
				var tmpWebView = selectedTab.Controls.OfType<Microsoft.Web.WebView2.WinForms.WebView2>().FirstOrDefault();
				if (tmpWebView != null)
				{
					webView21 = tmpWebView;
				}
			}
		}

		/// <summary>
		/// Uses the shared static client and returns the whole response body as bytes, or null when
		/// the request fails with HttpRequestException, so callers must check for null.
		/// </summary>
		public static async Task<byte[]> DownloadFileFromUrl(string url)
		{
			try
			{
				// ResponseHeadersRead lets the call complete once the headers arrive, and the body
				// is then read in full below.
				HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
				response.EnsureSuccessStatusCode(); // Throws if HTTP Response status is unsuccessful
				return await response.Content.ReadAsByteArrayAsync();
			}
			catch (HttpRequestException e)
			{
				// Only HttpRequestException is caught; other exceptions, such as a timeout
				// cancellation, propagate to the caller.
				Console.WriteLine("\nException Caught!");
				Console.WriteLine("Message :{0} ", e.Message);
				return null;
			}
		}
	}
}
