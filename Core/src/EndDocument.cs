/*
 * Prints one page built from static state in PublishedQueueAppProcedure, picking a mode by flags:
 * queued text items, a single coloured line, or the begin-document text. The chosen flag is
 * cleared before printing, so each request is printed once. Text mode wins when both flags are
 * set, which leaves the line flag for a later call. The static method uses no instance of the
 * class.
 */
namespace Core
{
    using System;
    
    class EndDocument : Core.BaseCore
    {
        public EndDocument(Core.CoreForm aCoreForm) : base(aCoreForm)
        {
        }
        public static void endDocument(int CommandID, int ApplicationID, int ProcedureID)
        {
            System.Drawing.Printing.PrintDocument p = new System.Drawing.Printing.PrintDocument();
            if (PublishedQueueAppProcedure.printTextFlag)
            {
                PublishedQueueAppProcedure.printTextFlag = false;
                p.PrintPage += (sender1, e1) =>
                {
                    // Each pass dequeues one item from each of the six queues in step, so they
                    // must be filled in the same order and hold at least printtextCount entries;
                    // all items are drawn on the same page.
                    while (PublishedQueueAppProcedure.printtextCount != 0)
                    {
                        e1.Graphics.DrawString(PublishedQueueAppProcedure.printTextString.Dequeue(),
                            new System.Drawing.Font(PublishedQueueAppProcedure.QfontName.Dequeue(),
                            (float)PublishedQueueAppProcedure.QsetFontSize.Dequeue(), PublishedQueueAppProcedure.QfontStyle.Dequeue())
                    , System.Drawing.Brushes.Black, new System.Drawing.PointF((float)PublishedQueueAppProcedure.printTextX1.Dequeue(),
                      (float)PublishedQueueAppProcedure.printTextY1.Dequeue()));
                       
                        PublishedQueueAppProcedure.printtextCount--;
                    }
                    return;
                };
            }
            else if (PublishedQueueAppProcedure.printLineFlag)
            {
                PublishedQueueAppProcedure.printLineFlag = false;
                p.PrintPage += new System.Drawing.Printing.PrintPageEventHandler((sender1, e1) =>
                {
                    // The pen colour comes from the three RGB fields, which Color.FromArgb
                    // requires to be in the range 0 to 255.
                    e1.Graphics.DrawLine(new System.Drawing.Pen(
                        System.Drawing.Color.FromArgb(PublishedQueueAppProcedure.printLineRed,
                        PublishedQueueAppProcedure.printLineGreen, PublishedQueueAppProcedure.printLineBlue))
                    , (float)PublishedQueueAppProcedure.printLineX1, (float)PublishedQueueAppProcedure.printLineY1
                    , (float)PublishedQueueAppProcedure.printLineX2, (float)PublishedQueueAppProcedure.printLineY2);
                   
                    return;
                });
            }
            else
            {
                p.PrintPage += new System.Drawing.Printing.PrintPageEventHandler((sender1, e1) =>
                {
                    // The font style here comes from Folio.Win.DrawControls, not from the
                    // published state; the rectangle starting at 0,0 lets the text wrap within the
                    // printable area's size.
                    e1.Graphics.DrawString(PublishedQueueAppProcedure.beginDocumentText,
                        new System.Drawing.Font(PublishedQueueAppProcedure.fontName,
                        (float)PublishedQueueAppProcedure.setFontSize,
                        Folio.Win.DrawControls.fontStyle),
                        new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(
                            PublishedQueueAppProcedure.setFontRed, PublishedQueueAppProcedure.setFontGreen, PublishedQueueAppProcedure.setFontBlue)),
                        new System.Drawing.RectangleF(0,0,
                        p.DefaultPageSettings.PrintableArea.Width,
                        p.DefaultPageSettings.PrintableArea.Height));

                    return;
                });
            }
            
            try
            {
                // Print sends the document to the default printer and raises PrintPage, which runs
                // the one handler attached above.
                p.Print();
            }
            catch (Exception ex3)
            {
                // Any printing failure is rethrown with the original exception kept as the inner
                // exception.
                throw new Exception("Exception Occured While Printing", ex3);
            }
        }
    }
}
