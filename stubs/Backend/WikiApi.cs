// Stand-in for the MediaWiki query API (Wiki:ApiUrl, Core.Wiki.WikiResult: functions_String 11/12, functions_Boolean 13):
// GET /w/api.php?action=query&format=json&formatversion=2 with titles, redirects and prop=info or prop=extracts, answered
// from the pages held in wiki/ beside the stand-in: <pageid>.txt, whose first line is the title and the rest the text
// (a text "#REDIRECT [[Title]]" redirects, and the intro ends at the first "==" heading).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

static class WikiApi
{
    record Page(int Id, string Title, string Text);

    static string Normalize(string title)
    {
        title = Regex.Replace(title.Replace('_', ' ').Trim(), " +", " ");
        return title.Length == 0 ? title : char.ToUpperInvariant(title[0]) + title[1..];
    }

    public static void MapWiki(this WebApplication app)
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "wiki");
        app.MapGet("/w/api.php", (string action, string titles, string prop, string redirects, string exintro) =>
        {
            if (action != "query")
                return Results.Json(new { error = new { code = "badvalue", info = $"Unrecognized value for parameter \"action\": {action}." } });
            var pages = Directory.GetFiles(folder, "*.txt").Select(f =>
            {
                var lines = File.ReadAllLines(f);
                return new Page(int.Parse(Path.GetFileNameWithoutExtension(f)), lines[0].Trim(), string.Join("\n", lines.Skip(1)).Trim());
            }).ToDictionary(p => p.Title);
            var query = new JsonObject();
            var normalized = new JsonArray();
            var redirected = new JsonArray();
            var answers = new JsonArray();
            foreach (string asked in (titles ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
            {
                string title = Normalize(asked);
                if (title != asked) normalized.Add(new JsonObject { ["fromencoded"] = false, ["from"] = asked, ["to"] = title });
                var target = Regex.Match(pages.GetValueOrDefault(title)?.Text ?? "", @"^#REDIRECT\s*\[\[(.+?)\]\]", RegexOptions.IgnoreCase);
                if (redirects != null && target.Success)
                {
                    redirected.Add(new JsonObject { ["from"] = title, ["to"] = Normalize(target.Groups[1].Value) });
                    title = Normalize(target.Groups[1].Value);
                }
                if (!pages.TryGetValue(title, out var page))
                {
                    answers.Add(new JsonObject { ["ns"] = 0, ["title"] = title, ["missing"] = true });
                    continue;
                }
                var answer = new JsonObject { ["pageid"] = page.Id, ["ns"] = 0, ["title"] = page.Title };
                if (prop?.Split('|').Contains("info") == true)
                {
                    answer["contentmodel"] = "wikitext";
                    answer["pagelanguage"] = "en";
                    answer["length"] = System.Text.Encoding.UTF8.GetByteCount(page.Text);
                }
                if (prop?.Split('|').Contains("extracts") == true)
                    answer["extract"] = exintro != null ? page.Text.Split("\n==")[0].Trim() : Regex.Replace(page.Text, @"^=+\s*(.*?)\s*=+$", "$1", RegexOptions.Multiline);
                answers.Add(answer);
            }
            if (normalized.Count > 0) query["normalized"] = normalized;
            if (redirected.Count > 0) query["redirects"] = redirected;
            query["pages"] = answers;
            return Results.Json(new JsonObject { ["batchcomplete"] = true, ["query"] = query });
        });
    }
}
