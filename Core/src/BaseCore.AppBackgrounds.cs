/*
 * Applies app background colors and images to drawn panels, rounds image corners, moves focus to a
 * named control, evaluates a comparison that queues a procedure, and sends account emails through
 * SendGrid. Both background methods branch on SharedDataStructures.ifCoding: when it is 1 they
 * paint DrawControls.NewPanel, its "App Apps" children and an ancestor panel found through
 * AppRegistryList. Otherwise they paint the NewPanel2 entry whose Tag equals ApplicationID. The
 * color path takes its corner radius from ScreenMode and records the color on an "empty" Bitmap
 * entry in AppVariablesList, while the image path derives the radius from panel width.
 * logicOperation changes queued procedure lines and ifIFEXECUTED only while holding
 * SharedDataStructures.__lockObj.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Folio.SharedDataStructure;
using Folio.Win;
using SendGrid.Helpers.Mail;
using SendGrid;
using System;

namespace Core 
{
	public partial class BaseCore : BaseCoreCtlr
	{
		/// <summary>
		/// Takes red, green, blue and alpha from double2, double3, double4 and double5 in that
		/// order, so arguments 255, 0, 0, 128 give half-transparent red.
		/// </summary>
		public void AppBackgroundColor(int CommandID, int ApplicationID, int double2, int double3, int double4, int double5, int integer2, int integer3, int integer4, int integer5)
		{
			int red = 0;
			int green = 0;
			int blue = 0;
			int alpha = 0;
			red = double2;
			green = double3;
			blue = double4;
			alpha = double5;

			var color = Color.FromArgb(alpha, red, green, blue);

			var tableName = getLocalTableNameFor1001("Users", SharedDataStructures.AppID, SharedDataStructures.user_id);

			var ifExecuteBackColor = 0;

			// The current user's FirstAppWindow value decides whether corners are rounded below.
			var sqlite_cmd = "select FirstAppWindow from " + tableName + " where UserID = @UserID;";
			System.Data.SQLite.SQLiteCommand myCommand = new System.Data.SQLite.SQLiteCommand(sqlite_cmd, BaseCore.localConnection);
			myCommand.Parameters.AddWithValue("@UserID", SharedDataStructures.user_id);
			// ExecuteScalar runs twice, once for the DBNull test and once for the value. With no
			// matching row it returns null, which is not DBNull, and Convert.ToInt32(null) gives
			// 0, so rounding is skipped.
			if (!(myCommand.ExecuteScalar() is System.DBNull))
			{

				ifExecuteBackColor = Convert.ToInt32(myCommand.ExecuteScalar());
			}

			// When ifCoding is 1 the color goes to NewPanel and its "App Apps" children; any other
			// value paints only the NewPanel2 panel whose Tag equals ApplicationID.
			if (SharedDataStructures.ifCoding == 1)
			{
				DrawControls.NewPanel.BackColor = Color.FromArgb(alpha, red, green, blue);

				foreach (var panel in DrawControls.NewPanel.Controls.OfType<Panel>())
				{
					if (panel.AccessibleDescription == "App Apps")
					{
						panel.BackColor = color;
					}
				}

				// Only value 1 rounds an ancestor panel here, while the other branch also accepts
				// 2 and 3.
				if (ifExecuteBackColor == 1)
				{
					// The null-conditional makes an unregistered ApplicationID compare as false,
					// as does ParentAppID 0, so no panel is rounded.
					if (SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == ApplicationID)?.ParentAppID > 0)
					{
						var ParentParentAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == ApplicationID).ParentAppID;


						// Looks for the parent's panel by Tag. If the parent has none, it climbs
						// exactly one more level to the grandparent, so at most two levels are
						// tried.
						var ParentAppPanel = DrawControls.NewPanel2.Count(x => x.Tag.ToString() == ParentParentAppID.ToString()) > 0 ? DrawControls.NewPanel2.FirstOrDefault(x => x.Tag.ToString() == ParentParentAppID.ToString()) : null;
						if (ParentAppPanel == null)
						{
							// The parent must itself be in AppRegistryList, because
							// FirstOrDefault's result is dereferenced without a null check.
							ParentParentAppID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == ParentParentAppID).ParentAppID;
							ParentAppPanel = DrawControls.NewPanel2.FirstOrDefault(x => x.Tag.ToString() == ParentParentAppID.ToString());
						}

						if (ParentAppPanel != null)
						{
							// ScreenMode 1 uses radius 25 and modes 2 and 3 use 12. Any other mode
							// clears the panel's padding instead of rounding.
							if (ScreenMode == 1)
							{
								SetAppPanelRoundedBitmap(ParentAppPanel, color, 25);
							}
							else if (ScreenMode == 2)
							{
								SetAppPanelRoundedBitmap(ParentAppPanel, color, 12);
							}
							else if (ScreenMode == 3)
							{
								SetAppPanelRoundedBitmap(ParentAppPanel, color, 12);
							}
							else
							{
								ParentAppPanel.Padding = new Padding(0, 0, 0, 0);
							}
						}
					}
				}

				// Keeps the "empty" Bitmap variable for the published app carrying the latest
				// color: it adds one when none exists, otherwise it sets the color on every match.
				var found2 = SharedDataStructures.AppVariablesList.Where(x => x.VariableType == "Bitmap" && x.VariableName == "empty" && x.AppID == SharedDataStructures.publishedApID).Count();
				if (found2 == 0)
				{
					AppVariables checkBitmap = new AppVariables();
					checkBitmap.AppID = SharedDataStructures.publishedApID;
					checkBitmap.VariableName = "empty";
					checkBitmap.VariableNameResolved = "empty";
					checkBitmap.VariableType = "Bitmap";
					checkBitmap.AppBackColor = color;
					SharedDataStructures.AppVariablesList.Add(checkBitmap);
				}
				else
				{
					SharedDataStructures.AppVariablesList.Where(x => x.VariableType == "Bitmap" && x.VariableName == "empty" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => { c.AppBackColor = color; });
				}
				DrawControls.NewPanel.Invalidate();
			}
			else
			{
				// Visits every NewPanel2 slot and skips null or hidden panels; ApplicationID 1000
				// is never painted here.
				for (int j = 0; j < DrawControls.NewPanel2.Count; j++)
				{
					if (DrawControls.NewPanel2[j] != null && DrawControls.NewPanel2[j].Visible && DrawControls.NewPanel2[j].Tag.ToString() == ApplicationID.ToString() && ApplicationID != 1000)
					{

						foreach (var panel in DrawControls.NewPanel2[j].Controls.OfType<Panel>())
						{
							if (panel.AccessibleDescription == "App Apps")
							{
								// Tags the child with "empty", the same VariableName used for the
								// AppVariables entry below.
								panel.AccessibleDefaultActionDescription = "empty";
								panel.BackColor = Color.FromArgb(alpha, red, green, blue);
								color = panel.BackColor;
							}
						}

						if (ifExecuteBackColor == 1 || ifExecuteBackColor == 2 || ifExecuteBackColor == 3)
						{

							// For a ScreenMode other than 1, 2 or 3 the radius stays 0 and is
							// still passed on, unlike the coding branch, which resets padding
							// instead.
							int Radius = 0;
							if (ScreenMode == 1)
							{
								Radius = 25;
							}
							else if (ScreenMode == 2)
							{
								Radius = 12;
							}
							else if (ScreenMode == 3)
							{
								Radius = 12;
							}

							SetAppPanelRoundedBitmap(DrawControls.NewPanel2[j], color, Radius);

						}

						// Runs once per matching panel, so panels that share a Tag update the same
						// entry again with the same color.
						var found = SharedDataStructures.AppVariablesList.Where(x => x.VariableType == "Bitmap" && x.VariableName == "empty" && x.AppID == SharedDataStructures.publishedApID).Count();
						if (found == 0)
						{
							AppVariables checkBitmap = new AppVariables();
							checkBitmap.AppID = SharedDataStructures.publishedApID;
							checkBitmap.VariableName = "empty";
							checkBitmap.VariableNameResolved = "empty";
							checkBitmap.VariableType = "Bitmap";
							checkBitmap.AppBackColor = color;
							SharedDataStructures.AppVariablesList.Add(checkBitmap);
						}
						else
						{
							SharedDataStructures.AppVariablesList.Where(x => x.VariableType == "Bitmap" && x.VariableName == "empty" && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => { c.AppBackColor = color; });

						}
						DrawControls.NewPanel2[j].Invalidate();
					}
				}
			}
		}

		/// <summary>
		/// Returns a new bitmap the size of StartImage, with the image inside a rounded rectangle
		/// and BackgroundColor outside it. CornerRadius is doubled because AddArc takes the
		/// bounding square's size, the diameter: radius 10 on a 200x100 image draws 20x20 arcs at
		/// (0,0), (180,0), (180,80) and (0,80). The arcs join top-left, top-right, bottom-right,
		/// bottom-left, and FillPath closes the figure.
		/// </summary>
		public System.Drawing.Image RoundCorners(System.Drawing.Image StartImage, int CornerRadius, System.Drawing.Color BackgroundColor)
		{
			CornerRadius *= 2;
			System.Drawing.Bitmap RoundedImage = new System.Drawing.Bitmap(StartImage.Width, StartImage.Height);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(RoundedImage))
			{
				g.Clear(BackgroundColor);
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				// TextureBrush tiles StartImage from the origin, so its pixels land one to one on
				// the same-sized result without scaling.
				System.Drawing.Brush brush = new System.Drawing.TextureBrush(StartImage);
				System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
				gp.AddArc(0, 0, CornerRadius, CornerRadius, 180, 90);
				gp.AddArc(0 + RoundedImage.Width - CornerRadius, 0, CornerRadius, CornerRadius, 270, 90);
				gp.AddArc(0 + RoundedImage.Width - CornerRadius, 0 + RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
				gp.AddArc(0, 0 + RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
				g.FillPath(brush, gp);
				brush.Dispose();
				gp.Dispose();
				// Returning inside the using block disposes the Graphics but not the bitmap, which
				// the caller then owns.
				return RoundedImage;
			}
		}

		public void AppBackgroundImage(int CommandID, int ApplicationID, System.Drawing.Bitmap backgroundImage, string BitmapName)
		{
			if (SharedDataStructures.ifCoding == 1)
			{
				var backgroundPanelID = 0;


				// The target is the published app's parent, or the grandparent when the parent has
				// a parent of its own. With no parent, backgroundPanelID stays 0 and only panels
				// tagged "0" match.
				if (SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID)?.ParentAppID > 0)
				{
					backgroundPanelID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == SharedDataStructures.publishedApID).ParentAppID;

					var backgroundPanelIDParent = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == backgroundPanelID)?.ParentAppID;
					if (backgroundPanelIDParent > 0)
					{
						backgroundPanelID = SharedDataStructures.AppRegistryList.FirstOrDefault(x => x.RunningID == backgroundPanelID).ParentAppID;

					}

				}

			

				System.Drawing.Bitmap resized = null;
				System.Drawing.Rectangle cropRect = new Rectangle();

				// Each matching panel gets the image scaled to its own size; resized and cropRect
				// keep the last match and feed the NewPanel children below.
				for (int j = 0; j < DrawControls.NewPanel2.Count; j++)
				{
					if (DrawControls.NewPanel2[j] != null && DrawControls.NewPanel2[j].Tag.ToString() == backgroundPanelID.ToString() && ApplicationID != 1000)
					{
						resized = new System.Drawing.Bitmap(backgroundImage, new System.Drawing.Size(DrawControls.NewPanel2[j].Width, DrawControls.NewPanel2[j].Height));

						// The crop starts at x and the top padding and leaves out both paddings. A
						// 300x200 panel with top padding 20 and bottom padding 10 gives a
						// 300-wide, 170-high rectangle starting at y 20.
						cropRect = new Rectangle(x, DrawControls.NewPanel2[j].Padding.Top, resized.Width, resized.Height - DrawControls.NewPanel2[j].Padding.Top - DrawControls.NewPanel2[j].Padding.Bottom);
						SetAppPanelRoundedImageBitmap(DrawControls.NewPanel2[j], (Bitmap)resized, DrawControls.NewPanel2[j].Padding.Top);
					}
				}

				foreach (var panel in DrawControls.NewPanel.Controls.OfType<Panel>())
				{
					if (panel.AccessibleDescription == "App Apps" && resized != null)
					{
						panel.BackgroundImageLayout = ImageLayout.Zoom;
						// resized and cropRect are only set when a panel in NewPanel2 matches
						// backgroundPanelID; without one the panel keeps its background.
						var zoomed = resized.Clone(cropRect, resized.PixelFormat);
						panel.BackgroundImage = zoomed;
						panel.BackColor = System.Drawing.Color.Transparent;
					}
				}

				DrawControls.NewPanel.BackgroundImageLayout = ImageLayout.Zoom;
				DrawControls.NewPanel.AccessibleDefaultActionDescription = BitmapName;
				var newWidth = DrawControls.NewPanel.Width;
				// NewPanel shows the unscaled source with the radius set to its width divided by
				// 60. A width of 600 gives 10, drawn as 20-pixel arcs; integer division makes 659
				// give 10 as well.
				var roundedImage = RoundCorners(backgroundImage, newWidth / 60, System.Drawing.Color.Transparent);
				DrawControls.NewPanel.BackgroundImage = roundedImage;
			}
			else
			{

				// Outside coding mode the panel matching ApplicationID is painted directly, with
				// no visibility check, unlike the color path.
				for (int j = 0; j < DrawControls.NewPanel2.Count; j++)
				{
					if (DrawControls.NewPanel2[j] != null && DrawControls.NewPanel2[j].Tag.ToString() == ApplicationID.ToString() && ApplicationID != 1000)
					{

						foreach (var panel in DrawControls.NewPanel2[j].Controls.OfType<Panel>())
						{
							if (panel.AccessibleDescription == "App Apps")
							{
								// Each "App Apps" child gets its own scaled and padding-cropped
								// copy, and a fully transparent back color lets that image show.
								var resized = new System.Drawing.Bitmap(backgroundImage, new System.Drawing.Size(DrawControls.NewPanel2[j].Width, DrawControls.NewPanel2[j].Height));

								var cropRect = new Rectangle(x, DrawControls.NewPanel2[j].Padding.Top, resized.Width, resized.Height - DrawControls.NewPanel2[j].Padding.Top - DrawControls.NewPanel2[j].Padding.Bottom);
								var zoomed = resized.Clone(cropRect, resized.PixelFormat);

								panel.BackgroundImage = zoomed;
								panel.BackgroundImageLayout = ImageLayout.Zoom;
								panel.BackColor = Color.FromArgb(0, 0, 0, 0);
							}
						}
						DrawControls.NewPanel2[j].AccessibleDefaultActionDescription = BitmapName;
						DrawControls.NewPanel2[j].BackColor = System.Drawing.Color.Transparent;
						// The panel itself gets the source scaled to its size and rounded by
						// width/60. Invalidate, Update and Refresh then force an immediate repaint
						// rather than waiting for the message loop.
						System.Drawing.Bitmap scaledImage = new System.Drawing.Bitmap(backgroundImage, new System.Drawing.Size(DrawControls.NewPanel2[j].Width, DrawControls.NewPanel2[j].Height));
						var newWidth = DrawControls.NewPanel2[j].Width;
						var roundedImage = RoundCorners(scaledImage, newWidth / 60, System.Drawing.Color.Transparent);
						DrawControls.NewPanel2[j].BackgroundImage = roundedImage;
						DrawControls.NewPanel2[j].Invalidate();

						DrawControls.NewPanel2[j].Update();
						DrawControls.NewPanel2[j].Refresh();
					}
				}
			}

		}

		/// <summary>
		/// Control number 350 is treated as 309. Each case makes the first control whose Tag equals
		/// ControlName and whose AccessibleName converts to ApplicationID the form's active
		/// control. For 309 and the combo box it uses an inner member, so a missing match throws,
		/// while the list box and label cases set ActiveControl to null. Numbers with no case leave
		/// focus unchanged.
		/// </summary>
		public void setFormActiveControl(int controlNumber, string ControlName, int ApplicationID)
		{
			if (controlNumber == 350)
			{
				controlNumber = 309;
			}


			switch (controlNumber)
			{
				case 309:
					Form.ActiveControl = (DrawControls.DrawTextboxAppProcedureListBox.Where(x => x.Tag.ToString() == ControlName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault()).transparentTextBox1;
					break;
				case (int)SharedDataStructures.FormControls.ComboBox:
					// Combo boxes come from the collection keyed by publishedApID, not by
					// ApplicationID.
					Form.ActiveControl = (DrawControls.DrawCustomComboboxAppProcedureListBox[SharedDataStructures.publishedApID].Where(x => x.Tag.ToString() == ControlName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault()).panel1;
					break;
				case (int)SharedDataStructures.FormControls.ListBox:
					Form.ActiveControl = (DrawControls.DrawListboxAppProcedureListBox.Where(x => x.Tag.ToString() == ControlName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault());
					break;
				case (int)SharedDataStructures.FormControls.Label:
					Form.ActiveControl = (DrawControls.DrawLabelAppProcedureListBox.Where(x => x.Tag.ToString() == ControlName && Convert.ToInt32(x.AccessibleName) == ApplicationID).FirstOrDefault());
					break;

			}
		}

		/// <summary>
		/// When the comparison holds, queues callProcedureID's lines and sets ifIFEXECUTED to 1
		/// inside one lock, so other holders of __lockObj see both changes together. ==, != and
		/// Contains compare strings ordinally and case-sensitively. The ordering operators parse
		/// both sides as double, so "10" &gt; "9" is true and non-numeric text throws
		/// FormatException. || converts each side with Convert.ToBoolean. An unknown operator or a
		/// false result changes nothing.
		/// </summary>
		public void logicOperation(string inputOperation, string leftValue, string rightValue, int callProcedureID)
		{


			switch (inputOperation)
			{
				case "==":
					if (leftValue == rightValue)
					{

						lock (SharedDataStructures.__lockObj)
						{

							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;
						}



					}
					break;
				case "!=":
					if (leftValue != rightValue)
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;
				case "Contains":
					if (leftValue.Contains(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;

				case ">":
					if (double.Parse(leftValue) > double.Parse(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;
				case ">=":
					if (double.Parse(leftValue) >= double.Parse(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;
				case "<":
					if (double.Parse(leftValue) < double.Parse(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;
				case "<=":
					if (double.Parse(leftValue) <= double.Parse(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;
				case "||":
					if (Convert.ToBoolean(leftValue) || Convert.ToBoolean(rightValue))
					{
						lock (SharedDataStructures.__lockObj)
						{
							queueProcedureLines2(callProcedureID, 0, 0);
							SharedDataStructures.ifIFEXECUTED = 1;

						}
					}
					break;

			}
		}

		/// <summary>
		/// The method is async void, so the caller cannot await the send; sendEmailDroppingFailures
		/// drops an exception from SendGrid, and the response status is never checked.
		/// </summary>
		private async void sendTempPasswordEmail(string receiverEmail, string accountName, string tempPass, string storageSize)
		{
			// The plain-text and HTML bodies carry accountName, tempPass and storageSize;
			// storageSize "5" reads "For your 5GB account".
			var client = new SendGridClient(apiKey, sendGridHost);
			var msg = new SendGridMessage()
			{
				From = new EmailAddress(senderEmail, "Folio"),
				Subject = "Folio",
				PlainTextContent = "For your " + storageSize + "GB account, sign in using: Name:  " + accountName + ", Password: " + tempPass + " This password is temporary, and will expire.You will be prompted to create a personal password.",
				HtmlContent = "For your " + storageSize + "GB account, sign in using:<br> <br>Name:  <strong>" + accountName + "</strong><br>Password:  <strong>" + tempPass + "</strong><br><br>This password is temporary, and will expire. You will be prompted to create a personal password."
			};
			msg.AddTo(new EmailAddress(receiverEmail, null));
			// ConfigureAwait(false) lets the rest of the method run off the caller's context; no
			// code after the await touches controls.
			await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
		}

		/// <summary>
		/// Works like sendTempPasswordEmail but sends only the password, and only the HTML body
		/// carries the expiry note.
		/// </summary>
		private async void sendResetTempPasswordEmail(string receiverEmail, string tempPass)
		{
			var client = new SendGridClient(apiKey, sendGridHost);
			var msg = new SendGridMessage()
			{
				From = new EmailAddress(senderEmail, "Folio"),
				Subject = "Folio",
				PlainTextContent = tempPass + " is your temporary password for your account. ",
				HtmlContent = "Password:  <strong>" + tempPass + "</strong><br><br>This password is temporary, and will expire. You will be prompted to create a personal password."
			};
			msg.AddTo(new EmailAddress(receiverEmail, null));
			await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
		}

		private async void sendNewDomainRequestEmail(string receiverEmail, string newDomainName)
		{
			// The public IP is fetched synchronously from the URL in AppSettings
			// "IpLookup:PublicIpUrl" before the first await, so the caller waits for it. Any
			// failure leaves ipAddress null, and string concatenation turns null into an empty IP
			// in the HTML body.
			string ipAddress = null;
			try
			{
				var externalIP = new System.Net.WebClient().DownloadString(Program.AppSettings["IpLookup:PublicIpUrl"]);
				ipAddress = externalIP;
			}
			catch
			{
				ipAddress = null;
			}

			var client = new SendGridClient(apiKey, sendGridHost);
			var msg = new SendGridMessage()
			{
				From = new EmailAddress(senderEmail, "Folio"),
				Subject = "Folio",
				PlainTextContent = "New Domain Request:  " + newDomainName,
				HtmlContent = " <strong> New Domain Request: " + newDomainName + "  IP: " + ipAddress + "</strong><br><br>"
			};
			msg.AddTo(new EmailAddress(receiverEmail, null));
			await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
		}
	}
}
