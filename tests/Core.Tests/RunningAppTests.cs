using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using AuthorizeNet.Api.Contracts.V1;
using Folio.SharedDataStructure;
using Folio.Win;
using iTextSharp.text.pdf;
using Xunit;

// Forms and panels measure text through libgdiplus and pango, which crash when two test classes do it at once under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    /// <summary>What the running-app files do without a server: PDF variables, PNG files, a declined card.</summary>
    public class RunningAppTests
    {
        private const int App = 77;

        private static string PageText(byte[] pdf)
        {
            using (var reader = new PdfReader(pdf))
                return Encoding.ASCII.GetString(reader.GetPageContent(1));
        }

        [Fact]
        public void APdfVariableIsMadeRewrittenAndStampedWithText()
        {
            SharedDataStructures.publishedApID = App;
            SharedDataStructures.AppVariablesList.RemoveAll(x => x.AppID == App);

            CreatePDF.createPDF("Invoice", 9004, App, 1, 2, "First text");
            CreatePDF.createPDF("Invoice", 9004, App, 1, 2, "Second text");
            var pdf = SharedDataStructures.AppVariablesList.Single(x => x.VariableName == "Invoice" && x.AppID == App);
            Assert.Equal(8, pdf.VariableTypeInteger);
            using (var reader = new PdfReader(pdf.PDFStream))
                Assert.Equal(iTextSharp.text.PageSize.Legal.Height, reader.GetPageSize(1).Height);
            Assert.Contains("(Second text)", PageText(pdf.PDFStream));
            Assert.DoesNotContain("First text", PageText(pdf.PDFStream));

            new ModifyControls().modifyPDFItems("Invoice", 0, 9006, App, 10, 20, 0, 0, 0, 51, 51, 0, 0, 0, 51, 0, null, null, "Stamped", 0);
            string page = PageText(pdf.PDFStream);
            Assert.Contains("(Second text)", page);
            Assert.Contains("(Stamped)", page);
        }

        [Fact]
        public void DrawPngStoresATransparentPngOfTheLinesSizeAndReplacesItLater()
        {
            SharedDataStructures.ifCoding = 0;
            SharedDataStructures.ifTemplate = 0;
            SharedDataStructures.user_id = 9;
            using (var connection = new SQLiteConnection("Data Source=:memory:;Version=3;"))
            using (var form = new CoreForm())
            {
                connection.Open();
                foreach (string sql in new[]
                {
                    "create table PublishAppProcedures (ID int, AppID int, CommandID int, ProcedureID int, ProcedureLine int, String1 text, String2 text, String3 text, String4 text, String5 text)",
                    "create table AppVariables (VariableName text, IntegerValue int)",
                    "create table FileCache (AppID int, FileContents blob, FileNameResolved text, FileType text, UserID int, Integer1 int, Integer2 int)",
                    "insert into PublishAppProcedures values (5, 77, 9010, 3, 2, 'blank.png', 'Literal Value', '40', 'Variable Value', 'rows')",
                    "insert into AppVariables values ('rows', 30)",
                })
                    new SQLiteCommand(sql, connection).ExecuteNonQuery();

                var drawPng = new DrawPNG(form);
                drawPng.drawPNG(9010, App, 3, 5, connection);
                drawPng.drawPNG(9010, App, 3, 5, connection);

                using (var reader = new SQLiteCommand("select FileType, UserID, Integer1, Integer2, FileContents from FileCache where FileNameResolved = 'blank.png' and AppID = 77", connection).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("png", reader.GetString(0));
                    Assert.Equal(new long[] { 9, 40, 30 }, new[] { reader.GetInt64(1), reader.GetInt64(2), reader.GetInt64(3) });
                    using (var image = new Bitmap(new MemoryStream((byte[])reader["FileContents"])))
                    {
                        Assert.Equal(new Size(40, 30), image.Size);
                        Assert.Equal(0, image.GetPixel(20, 15).A);
                    }
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void ACardChargeIsDeclinedAndReportedAsFailed()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            ANetApiResponse response;
            try
            {
                response = new ChargeCreditCard().Run("login", "key", 12.50m, "4111111111111111", "2028-12", "123");
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(messageTypeEnum.Error, response.messages.resultCode);
            Assert.Contains("Failed Transaction.", output.ToString());
            Assert.Contains("Error message: This transaction has been declined.", output.ToString());
        }
    }
}
