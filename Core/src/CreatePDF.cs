/*
 * Renders a text string as a one-page PDF in memory and stores the bytes in the shared
 * AppVariablesList under a variable name for the published app. createPDF picks a page size from
 * type and writes the text in 40-point Times Roman. It then either adds a new type-8 AppVariables
 * entry or replaces PDFStream on existing ones, so repeated calls with the same name overwrite
 * rather than duplicate.
 */
using System;
using System.IO;
using System.Linq;
using Folio.SharedDataStructure;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Font = iTextSharp.text.Font;
using Rectangle = iTextSharp.text.Rectangle;


namespace Core
{
    class CreatePDF
    {
        public static void createPDF(string PDFName, int CommandID, int ApplicationID, int ProcedureID, int type, string textValue)
        {
            byte[] res;
            // A1 is the fallback. Types 0 and 1 give Letter, 2 gives Legal, and 3 gives a custom
            // page of 3.5 by 6 inches at 72 points per inch (252 by 432 points); any other value
            // keeps A1.
            Document doc = new Document(iTextSharp.text.PageSize.A1);
            switch (type)
            {
                case 1: doc = new Document(PageSize.Letter); break;
                case 2: doc = new Document(PageSize.Legal); break;
                case 3: doc = new Document(new Rectangle(3.5f * 72, 6f * 72)); break;
                case 0: doc = new Document(PageSize.Letter); break;
                default: break;
            }
            using (var ms = new MemoryStream())
            {
                using (var writer = PdfWriter.GetInstance(doc, ms))
                {
                    BaseFont baseFont = BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                    Font f = new Font(baseFont, 40, Font.NORMAL);
                    Paragraph paragraph = new Paragraph(textValue, f);
                    doc.Open();
                    doc.NewPage();
                    // A null or empty text is replaced by a single space, so the page always
                    // receives a paragraph with some content.
                    if (String.IsNullOrEmpty(textValue))
                    {
                        paragraph = new Paragraph(" ", f);
                    }
                    doc.Add(paragraph);
                    doc.Close();
                }
                res = ms.GetBuffer();
            }

            using (Stream mss = new MemoryStream(res))
            {
                Byte[] PdfBt = null;
                //Read file as binary
                BinaryReader reader = new BinaryReader(mss);
                PdfBt = reader.ReadBytes((Int32)mss.Length);
                // This count matches name and app regardless of type, while the update below also
                // requires type 8. An existing entry of another type with this name therefore
                // stops the add and is itself left unchanged.
                int rowConts = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == PDFName && x.AppID == SharedDataStructures.publishedApID).Count();
                if (rowConts == 0)
                {

                    var sqlAppVariables = new AppVariables
                    {
                        AppID = SharedDataStructures.publishedApID,
                        AppType = SharedDataStructures.appType,
                        AppVersion = SharedDataStructures.appVersion,
                        VariableName = PDFName,
                        VariableTypeInteger = 8,
                        CodingUserID = SharedDataStructures.user_id,
                        CodingAppID = SharedDataStructures.publishedApID,
                        PDFStream = PdfBt
                    };
                    SharedDataStructures.AppVariablesList.Add(sqlAppVariables);
                }
                else
                {
                    SharedDataStructures.AppVariablesList.Where(x => x.VariableName == PDFName && x.VariableTypeInteger == 8 && x.AppID == SharedDataStructures.publishedApID).ToList().ForEach(c =>
                    {
                        c.PDFStream = PdfBt;
                    });
                }
            }  
        }
    }
}
