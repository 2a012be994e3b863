// Stand-in for SendGrid's mail-send call (POST /v3/mail/send, SendGrid:Host; the senders of BaseCore.AppBackgrounds.cs and BaseCore.EmailsAndVariableHelper.cs).
// It checks the key (Authorization: Bearer SendGrid:ApiKey) and the fields SendGrid requires, and writes each message as an
// .eml file to Mail:Folder (empty: folio-mail in the user's temp folder) instead of sending it.
using System.Text;
using System.Text.Json.Nodes;

static class MailApi
{
    static IResult Errors(int status, params string[] messages) => Results.Json(
        new { errors = messages.Select(m => new { message = m, field = (string)null, help = (string)null }) }, statusCode: status);

    static string Address(JsonNode a) => a?["name"] is JsonNode n && (string)n != "" ? $"\"{n}\" <{a["email"]}>" : (string)a?["email"];

    public static void MapMail(this WebApplication app)
    {
        string key = app.Configuration["SendGrid:ApiKey"];
        string folder = app.Configuration["Mail:Folder"] is { Length: > 0 } f ? f : Path.Combine(Path.GetTempPath(), "folio-mail");
        app.MapPost("/v3/mail/send", async (HttpRequest request, HttpResponse response) =>
        {
            if (string.IsNullOrEmpty(key) || request.Headers.Authorization.ToString() != "Bearer " + key)
                return Errors(401, "The provided authorization grant is invalid, expired, or revoked");
            JsonNode mail;
            try { mail = await JsonNode.ParseAsync(request.Body); }
            catch (System.Text.Json.JsonException) { return Errors(400, "Bad Request"); }
            var to = mail?["personalizations"]?.AsArray().SelectMany(p => p?["to"]?.AsArray() ?? new JsonArray()).ToList() ?? new();
            var content = mail?["content"]?.AsArray().Where(c => !string.IsNullOrEmpty((string)c?["value"])).ToList() ?? new();
            var missing = new List<string>();
            if (string.IsNullOrEmpty((string)mail?["from"]?["email"])) missing.Add("The from object must be provided for every email send. It is an object that requires the email parameter, but may also contain a name parameter.");
            if (to.Count == 0 || to.Any(t => string.IsNullOrEmpty((string)t?["email"]))) missing.Add("The to array is required for all personalization objects, and must have at least one email object with a valid email address.");
            if (string.IsNullOrEmpty((string)mail?["subject"])) missing.Add("The subject is required. You can get around this requirement if you use a template with a subject defined or if every personalization has a subject defined.");
            if (content.Count == 0) missing.Add("Unless a valid template_id is provided, the content parameter is required. There must be at least one defined content block.");
            if (missing.Count > 0) return Errors(400, missing.ToArray());

            string id = Guid.NewGuid().ToString("N"), boundary = "=_" + id;
            var eml = new StringBuilder()
                .Append($"Message-ID: <{id}@folio-mail>\r\nDate: {DateTimeOffset.Now:r}\r\nFrom: {Address(mail["from"])}\r\n")
                .Append($"To: {string.Join(", ", to.Select(Address))}\r\nSubject: {mail["subject"]}\r\nMIME-Version: 1.0\r\n")
                .Append($"Content-Type: multipart/alternative; boundary=\"{boundary}\"\r\n");
            foreach (var part in content)
                eml.Append($"\r\n--{boundary}\r\nContent-Type: {part["type"]}; charset=utf-8\r\n\r\n{part["value"]}\r\n");
            eml.Append($"\r\n--{boundary}--\r\n");
            Directory.CreateDirectory(folder);
            await File.WriteAllTextAsync(Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMdd-HHmmss}-{id}.eml"), eml.ToString());
            response.Headers["X-Message-Id"] = id;
            return Results.StatusCode(202);
        });
    }
}
