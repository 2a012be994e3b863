/*
 * Sends notification emails through SendGrid, crops bitmaps, and turns an app variable or function
 * result into a string. The three email senders share the API key, sender address and optional
 * host read from settings; each builds a new client and message and hands it to
 * sendEmailDroppingFailures, so no failure reaches its caller. VariableTypeHelper gets a data type
 * from SharedLogics.ControlPropoties and branches on it. Depending on the type it returns the
 * literal value, reads a variable of the published app from SharedDataStructures.AppVariablesList
 * (sometimes finding the name through procedure lines first), or delegates to functions_String or
 * functions_Integer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using Folio.SharedDataStructure;

#pragma warning disable CA1416

namespace Core;

public partial class BaseCore : BaseCoreCtlr
{
    string apiKey = Program.AppSettings["SendGrid:ApiKey"];
    string senderEmail = Program.AppSettings["SendGrid:SenderEmail"];
    /// <summary>
    /// A missing or blank host setting is passed on as null rather than an empty string, and the
    /// SendGrid client then uses its default host.
    /// </summary>
    string sendGridHost = string.IsNullOrEmpty(Program.AppSettings["SendGrid:Host"]) ? null : Program.AppSettings["SendGrid:Host"];

    /// <summary>
    /// async void means callers cannot await the send; sendEmailDroppingFailures drops a failed send.
    /// </summary>
    async void sendNewfeedBackEmail(string receiverEmail, string userName)
    {
        string publicIPAdd = null;

        try
        {
            // This download runs synchronously before the first await, so the caller of this async
            // void method is blocked until the lookup returns or fails.
            publicIPAdd = new WebClient().DownloadString(Program.AppSettings["IpLookup:PublicIpUrl"]);
        }
        catch
        {
            // Any lookup failure leaves the IP null, and concatenating null adds nothing, so the
            // mail then shows "IP: " with no value after it.
            publicIPAdd = null;
        }

        // A new client is built for each mail, using the settings fields read when this BaseCore
        // was constructed.
        var client = new SendGrid.SendGridClient(apiKey, sendGridHost);

        var msg = new SendGrid.Helpers.Mail.SendGridMessage()
        {
            From = new SendGrid.Helpers.Mail.EmailAddress(senderEmail, "Folio"),
            Subject = "Folio",
            PlainTextContent = "New User Feedback.",
            HtmlContent = " <strong> User " + userName + " left a message.  IP: " + publicIPAdd + "</strong><br><br>"
        };

        msg.AddTo(new SendGrid.Helpers.Mail.EmailAddress(receiverEmail));

        await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
    }

    /// <summary>
    /// Sends msg. The senders are async void, so no caller could catch a failed send (the network
    /// down, say); it is dropped here instead of ending the process.
    /// </summary>
    static async System.Threading.Tasks.Task sendEmailDroppingFailures(SendGrid.SendGridClient client, SendGrid.Helpers.Mail.SendGridMessage msg)
    {
        try
        {
            // The await must sit inside the try so that a fault of the send task is rethrown here
            // and caught, instead of escaping the async void sender.
            await client.SendEmailAsync(msg).ConfigureAwait(false);
        }
        catch (Exception)
        {
        }
    }

    async void sendFirstTimeSessionEmail(string receiverEmail, string userName)
    {
        string publicIPAdd = null;

        try
        {
            publicIPAdd = new WebClient().DownloadString(Program.AppSettings["IpLookup:PublicIpUrl"]);
        }
        catch
        {
            publicIPAdd = null;
        }

        var client = new SendGrid.SendGridClient(apiKey, sendGridHost);

        // The HTML body reports SharedDataStructures.macAddress as it stands at send time.
        var msg = new SendGrid.Helpers.Mail.SendGridMessage()
        {
            From = new SendGrid.Helpers.Mail.EmailAddress(senderEmail, "Folio"),
            Subject = "Folio",
            PlainTextContent = "New User Feedback.",
            HtmlContent = " <strong> User from " + userName + " first time open the app.  Mac address: " + SharedDataStructures.macAddress + "</strong><br><br>"
        };

        msg.AddTo(new SendGrid.Helpers.Mail.EmailAddress(receiverEmail));

        await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
    }

    async void sendDeviceVerifyCodeEmail(string receiverEmail, string verificationCode)
    {
        var client = new SendGrid.SendGridClient(apiKey, sendGridHost);

        // The code goes into both the plain-text and the HTML part, so it is shown whichever part
        // the mail client renders.
        var msg = new SendGrid.Helpers.Mail.SendGridMessage()
        {
            From = new SendGrid.Helpers.Mail.EmailAddress(senderEmail, "Folio"),
            Subject = "Folio",
            PlainTextContent = verificationCode + " is your verification code for your new device. ",
            HtmlContent = "<strong> " + verificationCode + " is your verification code for your new device.  </strong>" 
        };

        msg.AddTo(new SendGrid.Helpers.Mail.EmailAddress(receiverEmail));

        await sendEmailDroppingFailures(client, msg).ConfigureAwait(false);
    }

    /// <summary>
    /// Returns a new bitmap of section's size holding the pixels of source inside section, drawn at
    /// the origin. For example, section (10, 20, 100, 50) yields a 100×50 bitmap whose pixel (0,0)
    /// is source pixel (10,20). A zero width or height makes the Bitmap constructor throw, and the
    /// caller owns and must dispose the result.
    /// </summary>
    public static Bitmap CropImage(Bitmap source, Rectangle section)
    {
        // An empty bitmap which will hold the cropped image

        Bitmap bmp = new Bitmap(section.Width, section.Height);


        // Returning from inside the using disposes only the Graphics; bmp stays alive for the
        // caller.
        using (Graphics g = Graphics.FromImage(bmp))
        {

            // Draw the given area (section) of the source image

            // at location 0,0 on the empty bitmap (bmp)

            g.DrawImage(source, 0, 0, section, GraphicsUnit.Pixel);

            return bmp;
        }

    }

    string VariableTypeHelper(string variableValue, string variableType, int variableNumber, int VariableID, string string3, double double4 = 0, double double5 = 0, double double6 = 0)
    {
        string res = null;

        // The variableType argument is always overwritten here, so the value a caller passes has
        // no effect on which branch runs.
        variableType = SharedLogics.ControlPropoties(0, variableNumber, 0).dataType; // no variable type is passed so here we have to resolve it.  
        if (variableType == "Literal Value")
        {
            res = variableValue;
        }
        else if (variableType == "Variable Value")
        {
            // Variable value here uses pure variable name.  

            if (variableNumber > 0)
            {
                // This branch runs only when variableNumber is positive. It takes the first
                // variable with this name in the published app, and an unknown name leaves res
                // null.
                var vtype = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.VariableType;

                if (vtype != null)
                {
                    // ToLower makes "String" and "STRING" match too. Any other type falls to
                    // IntegerValue, so a non-string variable is always read as its integer value.
                    if (vtype.ToLower() == "string")
                    {
                        res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.StringValue;
                    }
                    else
                    {
                        res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()?.IntegerValue.ToString();
                    }

                }


            }
        }
        else if (variableType == "Integer Variable By ID")
        {
            // The by-ID branches first find the variable name in procedure lines with ProcedureID
            // -1, the given command ID and ObjectID equal to VariableID. A missing dictionary key
            // throws KeyNotFoundException, and a missing line makes FirstOrDefault return null, so
            // reading objectNameResolved then throws.
            var VariableName_7004 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .Where(x => x.ProcedureID == -1).Where(x => x.CommandID == 7004).Where(x => x.ObjectID == VariableID).FirstOrDefault().objectNameResolved;


            // The name found above is matched only with VariableTypeInteger 1. If no variable
            // matches, the IntegerValue access throws instead of yielding null.
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7004)
                .Where(x => x.VariableTypeInteger == 1).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .IntegerValue.ToString();
        }
        else if (variableType == "String Variable By ID")
        {
            var VariableName_7005 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .Where(x => x.ProcedureID == -1).Where(x => x.CommandID == 7005).Where(x => x.ObjectID == VariableID).FirstOrDefault().objectNameResolved;


            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7005)
                .Where(x => x.VariableTypeInteger == 2).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .StringValue;
        }
        else if (variableType == "Double Variable By ID")
        {
            var VariableName_7006 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .Where(x => x.ProcedureID == -1).Where(x => x.CommandID == 7006).Where(x => x.ObjectID == VariableID).FirstOrDefault().objectNameResolved;


            // Double.ToString uses the current culture, so 2.5 may come back as "2,5" on some
            // systems.
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7006)
                .Where(x => x.VariableTypeInteger == 3).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .DoubleValue.ToString();


        }


        else if (variableType == "Integer Variable Value")
        {
            // The "Value" branches skip the procedure-line step and use variableValue directly as
            // the variable name. A missing match throws here as well.
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue)
                .Where(x => x.VariableTypeInteger == 1).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .IntegerValue.ToString();

        }
        else if (variableType == "Double Variable Value")
        {
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue)
                .Where(x => x.VariableTypeInteger == 3).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .DoubleValue.ToString();

        }

        else if (variableType == "Boolean Variable By ID")
        {
            var VariableName_7007 = SharedDataStructures.ProcedurelinesDictionary[SharedDataStructures.publishedApID]
            .Where(x => x.ProcedureID == -1).Where(x => x.CommandID == 7007).Where(x => x.ObjectID == VariableID).FirstOrDefault().objectNameResolved;


            // Boolean.ToString gives "True" or "False", with a leading capital.
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == VariableName_7007)
                .Where(x => x.VariableTypeInteger == 5).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .BooleanValue.ToString();

        }

        else if (variableType == "Boolean Variable Value")
        {
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue)
                .Where(x => x.VariableTypeInteger == 5).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .BooleanValue.ToString(); ;
        }


        else if (variableType == "String Variable Value" || variableType == "Datetime Variable Value")
        {
            // Datetime variables are read from StringValue with type code 2, the same as strings,
            // so they come back as whatever text was stored.
            res = SharedDataStructures.AppVariablesList.Where(x => x.VariableName == variableValue)
                .Where(x => x.VariableTypeInteger == 2).Where(x => x.AppID == SharedDataStructures.publishedApID).FirstOrDefault()
                .StringValue;
        }

        else if (variableType == "Varchar")
        {
            // string3 is fed into both string1 and string2, and the callee's string3 is left null.
            string string1 = string3;
            string string2 = string3;

            // VariableID is passed as functionID and double4..double6 shift into double1..double3,
            // one slot lower than their names.
            res = functions_String(
                functionID: VariableID,
                inputValue: 0,
                calledProcedureID: 0,
                newObjectNameResolved: null,
                double1: double4,
                double2: double5,
                double3: double6,
                double4: 0,
                string1: string1,
                string2: string2,
                string3: null,
                string4: null,
                string5: null,
                exceptionID: 0
                );
        }
        else if (variableType == "Integer")
        {
            // As in the Varchar branch, string3 fills both string1 and string2, and the integer
            // result is turned into a string.
            string string1 = string3;
            string string2 = string3;
            // Here VariableID becomes functionID and double4..double6 fill double1..double3,
            // leaving inputValue1 at 0.
            res = functions_Integer(
                     functionID: VariableID,
                    inputValue1: 0,
                    double1: double4,
                    double2: double5,
                    double3: double6,
                    string1: string1,
                    string2: string2,
                    string3: null,
                    exceptionID: 0
                    ).ToString();

        }
        // res stays null when the data type matches no branch.
        return res;

    }


}
