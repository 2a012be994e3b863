/*
 * Stamps text or a downloaded image onto a PDF held in the shared app variable list, and builds
 * iText fonts from app font components. modifyPDFItems takes position, size, page and text either
 * from literal arguments or from a variable. For a variable it finds a procedure line with
 * ProcedureID -1, takes its resolved name, and reads that variable's value. It then reads the PDF
 * bytes of a type-8 variable, draws on them and writes the new bytes back to every matching
 * variable. modifyPDFTextFont sets the shared globalPDF_BaseFontAlignment and
 * globalPDF_BaseFontSize fields that the text path reads, so it must run first for those settings
 * to apply; the text path also uses globalPDF_BaseFont when it is set. ConvertFont2BaseFont and
 * ConvertFontStyle turn a System.Drawing font into an iText BaseFont.
 */
using Folio.SharedDataStructure;
using static Folio.SharedDataStructure.BaseCoreCtlr;
using iTextSharp.text;
using iTextSharp.text.pdf;

using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows.Forms;

namespace Folio.Win
{
    public partial class ModifyControls
    {

        public  void modifyPDFItems(string PDFName, int objectID, int CommandID, int ApplicationID, double double1, double double2, double double3, double double4, double double7, int integer1, int integer2, int integer3, int integer4, int integer5, int integer6, int integer7, string fileName, string textValue, string string3,int exceptionId)
        {
            
            // _PdfBt stays null until the PDF variable is read. Position, size and page start at
            // 0, 0, 0, 0 and 1, and keep those values when their selector matches neither of its
            // codes.
            byte[] _PdfBt = null ;
            float _legacyPosX = 0;
            float _legacyPosY = 0;
            float _legacyWidth = 0;
            float _legacyHeight = 0;
            int pageNumber = 1;
         

           
                // Each selector chooses where its value comes from. With 641, double1 is the
                // ObjectID of a CommandID 7006 line, and the value is the DoubleValue of the
                // type-3 variable that line names. With 51, double1 itself is used. If no line or
                // variable matches, FirstOrDefault returns null and the member access throws a
                // NullReferenceException.
                if (integer1 == 641)
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double1).objectNameResolved;
                    _legacyPosX = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
                }
                else if (integer1 == 51)
                {
                    _legacyPosX = Convert.ToSingle(double1);
                }
                // Y, width and height repeat the same 641/51 choice with double2, double3 and
                // double4.
                if (integer2 == 641)
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double2).objectNameResolved;
                    _legacyPosY = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
                }
                else if (integer2 == 51)
                {
                    _legacyPosY = Convert.ToSingle(double2);
                }

                if (integer3 == 641)
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double3).objectNameResolved;
                    _legacyWidth = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
                }
                else if (integer3 == 51)
                {
                    _legacyWidth = Convert.ToSingle(double3);
                }

                if (integer4 == 641)
                {
                    string VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7006 && x.ObjectID == double4).objectNameResolved;
                    _legacyHeight = Convert.ToSingle(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7006 && x.VariableTypeInteger == 3 && x.AppID == SharedDataStructures.publishedApID).DoubleValue);
                }
                else if (integer4 == 51)
                {
                    _legacyHeight = Convert.ToSingle(double4);
                }

                // The page number uses its own codes. With 651 it matches a CommandID 7004 line
                // and reads the IntegerValue of a type-1 variable. With 51, Convert.ToInt32 rounds
                // double7 to the nearest whole number, so 2.6 gives page 3.
                if (integer7 == 651)
                {
                    string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7004 && x.ObjectID == double7).objectNameResolved;
                    pageNumber = Convert.ToInt32(SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 1 && x.AppID == SharedDataStructures.publishedApID).IntegerValue);
                }
                else if (integer7 == 51)
                {
                    pageNumber = Convert.ToInt32(double7);
                }
          

                // A positive objectID replaces the PDFName argument with the name resolved from
                // the CommandID 9004 line. PDFName is used as given only when objectID is zero or
                // negative.
                if (objectID > 0)
                {
                    PDFName = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 9004 && x.ObjectID == objectID).objectNameResolved;
                }
                               
                // The bytes come from the first type-8 variable with this name in the published
                // app, while the writes below update every match.
                _PdfBt = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == PDFName && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID).PDFStream;

                // CommandID 9006 writes text and 9007 places an image; any other value does
                // nothing after the lookups above.
                if (CommandID == 9006)
                {

                    // Text source: 661 reads the StringValue of the type-2 variable named by a
                    // CommandID 7005 line whose ObjectID is integer5. 51 uses string3, and 621
                    // does the same lookup through a CommandID 7001 line. Any other value keeps
                    // the textValue argument.
                    if (integer6 == 661)
                    {
                        string VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7005 && x.ObjectID == integer5).objectNameResolved;
                        textValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7005 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;

                    }
                    else if (integer6 == 51)
                    {
                        textValue = string3;
                    }
                    else if (integer6 == 621)
                    {
                        string VariableName_7001 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 7001 && x.ObjectID == integer5).objectNameResolved;
                        textValue = SharedDataStructures.AppVariablesList.FirstOrDefault(x => x.VariableName == VariableName_7001 && x.VariableTypeInteger == 2 && x.AppID == SharedDataStructures.publishedApID).StringValue;
                    }
                
                using (MemoryStream ms = new MemoryStream())
                    {

                    using (PdfReader reader = new PdfReader(_PdfBt))
                    {
						


						// When the page does not exist, no stamper is created, ms stays empty and
						// the exception procedure is queued instead. The length check below then
						// leaves the stored PDF unchanged.
						if (reader.NumberOfPages >= pageNumber)
                        {
							iTextSharp.text.Rectangle pageSize = reader.GetPageSize(pageNumber);

							using PdfStamper stamp = new PdfStamper(reader, ms);
							// The stamper above is a using declaration, so it is disposed at the
							// end of this if block, finishing the PDF in ms before ms.ToArray runs
							// below. The shared font is used when set, otherwise unembedded
							// Helvetica with CP1252 encoding.
							BaseFont bf = null;
							if (globalPDF_BaseFont != null)
							{
								bf = globalPDF_BaseFont;
							}
							else
							{
								bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);

							}
							
							// Over-content is drawn above the existing content of the chosen page.
							PdfContentByte cb = stamp.GetOverContent(pageNumber);

							cb.BeginText();
							cb.SetFontAndSize(bf, globalPDF_BaseFontSize);

							ColumnText ct = new ColumnText(cb);

							Phrase myText = new Phrase(textValue);

							// Positions are percentages of the page, with Y measured from the top.
							// On a 612 x 792 page, X 10 and Y 25 give x = 61.2 and a top edge at
							// 792 - 198 = 594, and the column runs down to y 0 with leading 5. For
							// right alignment the other x edge is 0, so the column spans 0 to 61.2
							// and the text ends at the computed x. Otherwise it runs from x to the
							// page's right edge.
							if (globalPDF_BaseFontAlignment == 2) //Most likely w_Textbox with Right value. 
							{
								ct.SetSimpleColumn(myText, pageSize.Width * _legacyPosX / 100, pageSize.Height - pageSize.Height * _legacyPosY / 100, 0, 0, 5, globalPDF_BaseFontAlignment); 

							}
							else
							{
								ct.SetSimpleColumn(myText, pageSize.Width * _legacyPosX / 100, pageSize.Height - pageSize.Height * _legacyPosY / 100, pageSize.Width, 0, 5, globalPDF_BaseFontAlignment);
							}
							// Go lays the phrase out inside the column; text that does not fit in
							// it is not drawn by this call.
							ct.Go();

							cb.EndText();

						}
                        else
                        {
							CoreCtrl.queueProcedureLines2(exceptionId, 0, 0);
						}

                    }

                    byte[] PdfBt = null;
                        PdfBt = ms.ToArray();
                        // An empty array means nothing was stamped, so the stored bytes stay as
                        // they were. Otherwise every matching type-8 variable receives the new
                        // PDF.
                        if (PdfBt.Length > 0)
                        SharedDataStructures.AppVariablesList.Where(x => x.VariableName == PDFName && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => c.PDFStream = PdfBt);

                    }


                }
                else if (CommandID == 9007)
                {
                    // The image is downloaded from string3 when integer6 is 51. For any other
                    // value the link stays null and DownloadData throws.
                    WebClient webClient = new WebClient();


                    string _imageLink = null;


                    if (integer6 == 51)
                    {
                        _imageLink = string3;
                    }
                    MemoryStream ms2 = new MemoryStream(webClient.DownloadData(_imageLink));


                    byte[] imageStream = null;
                    // Copying into a second stream yields the downloaded data as a byte array for
                    // the stamping helper.
                    using (MemoryStream ms2b = new MemoryStream())
                    {
                        ms2.CopyTo(ms2b);
                        imageStream = ms2b.ToArray();
                    }

                    // Unlike the text path, these values are passed on unchanged and used as
                    // absolute PDF points, not percentages.
                    byte[] PDFwithImage = pdfFromStreamToByteArray(_PdfBt, imageStream, _legacyPosX, _legacyPosY, _legacyWidth, _legacyHeight);

                    int countStuff = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == PDFName && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID).Count();


                    // With no matching variable, a new type-8 variable is added for this app,
                    // version and user. Otherwise all matches receive the new bytes.
                    if (countStuff == 0)
                    {
                        AppVariables newPdf = new AppVariables();
                        newPdf.AppID = SharedDataStructures.publishedApID;
                        newPdf.AppType = SharedDataStructures.appType;
                        newPdf.AppVersion = SharedDataStructures.appVersion;
                        newPdf.VariableName = PDFName;
                        newPdf.VariableTypeInteger = 8;
                        newPdf.CodingUserID = SharedDataStructures.user_id;
                        newPdf.CodingAppID = SharedDataStructures.publishedApID;
                        newPdf.PDFStream = PDFwithImage;

                        SharedDataStructures.AppVariablesList.Add(newPdf);

                    }
                    else
                    {
                        SharedDataStructures.AppVariablesList.Where(x => x.VariableName == PDFName && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c => c.PDFStream = PDFwithImage);

                    }


                }
 


        }


        /// <summary>
        /// Finds the font component named by the CommandID 8001 line for fontID and returns the
        /// matching iText BaseFont. It also sets the shared alignment and size fields.
        /// </summary>
        public BaseFont modifyPDFTextFont(int fontID, int ApplicationID)
		{
          
            string drawPDFFontStyle=null;
            if (fontID > 0)
            {

                drawPDFFontStyle = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID].FirstOrDefault(x => x.ProcedureID == -1 && x.CommandID == 8001 && x.ObjectID == fontID).objectNameResolved;
                Console.WriteLine(drawPDFFontStyle);
            }

			#region Font integers

			string newFontName = "";
			float newFontSize = globalPDF_BaseFontSize;
			string newFontStyle = "";
			int newR = 0;
			int newG = 0;
			int newB = 0;
			string newAlignment = null;

            // If fontID is not positive, the name stays null and no component matches. Size then
            // keeps the current PDF font size and the name an empty string (the default family).
            var retrieveParam = SharedDataStructures.AppComponentsList.FirstOrDefault(x => x.ComponentName == drawPDFFontStyle && x.AppID == ApplicationID && x.ComponentType== "Font");

            if (retrieveParam != null)
            {
                 // The component holds the colour in Integer2 to Integer4 and the size in Double1.
                 // String1 to String3 hold the family, the style code and the alignment word.
                 newR = (int)(retrieveParam.Integer2);
                 newG = (int)(retrieveParam.Integer3);
                 newB = (int)(retrieveParam.Integer4);
                 newFontSize = Convert.ToSingle(retrieveParam.Double1);
                 newFontName = retrieveParam.String1;
                 newFontStyle = retrieveParam.String2;
                 newAlignment = retrieveParam.String3;
            }

            // Style codes must match exactly, as letter groups in B, I, U order. "BI" gives bold
            // italic, but "IB" or any unknown code falls back to Regular.
            FontStyle newFontStyleTemp = FontStyle.Regular;
				if (newFontStyle == "")
				{
                    newFontStyleTemp = FontStyle.Regular;
				}
				else if (newFontStyle == "BIU")
				{
                    newFontStyleTemp = (FontStyle.Bold | FontStyle.Italic | FontStyle.Underline);
				}
				else if (newFontStyle == "BI")
				{
					newFontStyleTemp = (FontStyle.Bold | FontStyle.Italic);
				}
				else if (newFontStyle == "BU")
				{
					newFontStyleTemp = (FontStyle.Bold | FontStyle.Underline);
				}
				else if (newFontStyle == "IU")
				{
					newFontStyleTemp = (FontStyle.Italic | FontStyle.Underline);
				}
				else if (newFontStyle == "B")
				{
                    newFontStyleTemp = FontStyle.Bold;
                }
				else if (newFontStyle == "I")
				{
                    newFontStyleTemp = FontStyle.Italic;
                }
				else if (newFontStyle == "U")
				{
                    newFontStyleTemp = FontStyle.Underline;
                }

				
			

			// Alignment words are case-sensitive, and anything else, including a missing
			// component, gives left alignment. The field keeps this value for later text stamps.
			if (newAlignment == "Left")
			{
				this.globalPDF_BaseFontAlignment = Element.ALIGN_LEFT;
			}
			else if (newAlignment == "Center")
			{
                this.globalPDF_BaseFontAlignment = Element.ALIGN_CENTER;
            }
			else if (newAlignment == "Right")
			{
                this.globalPDF_BaseFontAlignment = Element.ALIGN_RIGHT;
            }
			else
			{
                this.globalPDF_BaseFontAlignment = Element.ALIGN_LEFT;
            }



            // The size field is updated even when no component matched; it is then rewritten with
            // its own current value.
            this.globalPDF_BaseFontSize = (float)newFontSize;
            return ConvertFont2BaseFont(new System.Drawing.Font(newFontName, newFontSize, newFontStyleTemp), (int)newR, (int)newG, (int)newB);
			#endregion
		}



        /// <summary>
        /// Stamps imageStream onto page 1 of the PDF and returns the new bytes. The position is the
        /// image's lower-left corner in points from the page's lower-left corner. The image is
        /// scaled to exactly Width by Height, so 100, 200, 50, 30 covers x 100 to 150 and y 200 to
        /// 230.
        /// </summary>
        public  byte[] pdfFromStreamToByteArray(byte[] intputByteArray, byte[] imageStream, float positionX, float positionY, float Width, float Height)
        {
        


            using (MemoryStream ms = new MemoryStream())
            {

                using (PdfReader reader = new PdfReader(intputByteArray))
                {
                    int NumberOfPages = reader.NumberOfPages;


                    using (PdfStamper stamp = new PdfStamper(reader, ms))
                    {
                        PdfContentByte cb;
                        BaseFont bf = null;
                        bf = BaseFont.CreateFont(BaseFont.HELVETICA_BOLD, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);

                        cb = stamp.GetOverContent(1);
                        iTextSharp.text.Image instance = iTextSharp.text.Image.GetInstance(imageStream);
                        instance.SetAbsolutePosition(positionX, positionY);
                        instance.ScaleAbsolute(Width, Height);
                        cb.AddImage(instance);

                        Console.WriteLine(imageStream.Length);
                        // Closing the stamper writes the finished document into ms, which has to
                        // happen before ms.ToArray reads it.
                        stamp.Close();

                    }

                }

                // The parameter is reused to hold and return the stamped bytes; the caller's array
                // itself is not changed.
                intputByteArray = ms.ToArray();
            }
            return intputByteArray;
        }



        /// <summary>
        /// If FontFactory does not yet know the family, every font in the system fonts folder is
        /// registered. FontFactory then supplies that family with the converted style, the size and
        /// the RGB colour, and its BaseFont is returned.
        /// </summary>
        private static BaseFont ConvertFont2BaseFont(System.Drawing.Font _font, int R, int G, int B)
        {
            /* System.Drawing.Font --> iTextSharp.text.pdf.BaseFont */

            string fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            if (!FontFactory.IsRegistered(_font.Name))
            {
                FontFactory.RegisterDirectory(fontsFolder);
            }
            return FontFactory.GetFont(_font.Name, _font.Size, ConvertFontStyle(_font.Style), new BaseColor(R, G, B)).BaseFont;
        }

        /* System.Drawing.FontStyle--> iTextSharp.text.Font.ITALIC */
        private static int ConvertFontStyle(FontStyle _fontStyle)
        {         /* FontStyle Int Values ~  http://msdn.microsoft.com/en-us/library/system.drawing.fontstyle.aspx */
            int _fontStyleInt = -1; //-1 = not set (Defaulting = iTextSharp.text.Font.NORMAL)

            // FontStyle.Regular is zero, so this test always holds and the other flags are ORed
            // onto NORMAL. For example, Bold | Italic gives 0 | 1 | 2 = 3.
            if ((_fontStyle & FontStyle.Regular) == FontStyle.Regular)
            {
                _fontStyleInt = iTextSharp.text.Font.NORMAL;
            }
            if ((_fontStyle & FontStyle.Bold) == FontStyle.Bold)
            {
                _fontStyleInt |= iTextSharp.text.Font.BOLD;
            }
            if ((_fontStyle & FontStyle.Italic) == FontStyle.Italic)
            {
                _fontStyleInt |= iTextSharp.text.Font.ITALIC;
            }
            if ((_fontStyle & FontStyle.Underline) == FontStyle.Underline)
            {
                _fontStyleInt |= iTextSharp.text.Font.UNDERLINE;
            }
            if ((_fontStyle & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                _fontStyleInt |= iTextSharp.text.Font.STRIKETHRU;
            }

            return _fontStyleInt;
        }

    }
}
