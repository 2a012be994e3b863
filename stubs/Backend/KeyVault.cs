// Stand-in for the key vault of the encrypted blobs (KeyVault:Uri, SharedLogics.encryptionOptions): the Key Vault requests
// that the stand-in clients of stubs/Azure.Security.KeyVault.Keys send. GET /keys/{name} gives the key's id,
// {KeyVault:Uri}keys/{name}/{version}; POST .../wrapKey and .../unwrapKey encrypt and decrypt a content key with RSA-OAEP.
// Each key is an RSA key made at its first use and kept in vault/{name}.pem beside the stand-in, so that what it wrapped
// before a restart still opens; its version is taken from its public key. The bearer token is not checked.
using System.Security.Cryptography;

static class KeyVault
{
    record KeyOperation(string alg, string value);

    static readonly Dictionary<string, RSA> keys = new();

    static RSA Key(string name)
    {
        lock (keys)
        {
            if (!keys.TryGetValue(name, out var rsa))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "vault", name + ".pem");
                rsa = RSA.Create(2048);
                if (File.Exists(file))
                    rsa.ImportFromPem(File.ReadAllText(file));
                else
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, rsa.ExportRSAPrivateKeyPem());
                }
                keys[name] = rsa;
            }
            return rsa;
        }
    }

    static string Version(RSA rsa) => Convert.ToHexString(SHA256.HashData(rsa.ExportSubjectPublicKeyInfo()), 0, 16).ToLowerInvariant();

    public static void MapKeyVault(this WebApplication app)
    {
        string vaultUri = app.Configuration["KeyVault:Uri"];
        string Kid(string name, string version) => vaultUri + "keys/" + name + "/" + version;
        app.MapGet("/keys/{name}", (string name) =>
            Results.Json(new { key = new { kid = Kid(name, Version(Key(name))), kty = "RSA" } }));
        app.MapPost("/keys/{name}/{version}/wrapKey", (string name, string version, KeyOperation operation) =>
            Run(name, version, operation, (rsa, value) => rsa.Encrypt(value, RSAEncryptionPadding.OaepSHA1)));
        app.MapPost("/keys/{name}/{version}/unwrapKey", (string name, string version, KeyOperation operation) =>
            Run(name, version, operation, (rsa, value) => rsa.Decrypt(value, RSAEncryptionPadding.OaepSHA1)));

        IResult Run(string name, string version, KeyOperation operation, Func<RSA, byte[], byte[]> work)
        {
            RSA rsa = Key(name);
            if (version != Version(rsa))
                return Results.NotFound(new { error = new { code = "KeyNotFound", message = "No version " + version + " of key " + name } });
            if (operation.alg != "RSA-OAEP")
                return Results.BadRequest(new { error = new { code = "BadParameter", message = "Algorithm " + operation.alg + " is not supported" } });
            try
            {
                byte[] result = work(rsa, System.Buffers.Text.Base64Url.DecodeFromChars(operation.value));
                return Results.Json(new { kid = Kid(name, version), value = System.Buffers.Text.Base64Url.EncodeToString(result) });
            }
            catch (CryptographicException e)
            {
                return Results.BadRequest(new { error = new { code = "BadParameter", message = e.Message } });
            }
        }
    }
}
