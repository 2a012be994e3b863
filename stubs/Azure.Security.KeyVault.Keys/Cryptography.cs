// Stand-in for Azure.Security.KeyVault.Keys.Cryptography's CryptographyClient and KeyResolver, the key-encryption key and
// its resolver of SharedLogics.encryptionOptions: the blob client wraps and unwraps each blob's content key through them,
// and each wrap or unwrap is a request to the vault (POST {key id}/wrapKey or /unwrapKey, stubs/Backend/KeyVault.cs).
using System.Net.Http;
using System.Text.Json;
using Azure.Core;
using Azure.Core.Cryptography;

namespace Azure.Security.KeyVault.Keys.Cryptography
{
    public class CryptographyClient : IKeyEncryptionKey
    {
        private readonly Uri keyId;
        private readonly TokenCredential credential;

        public CryptographyClient(Uri keyId, TokenCredential credential)
        {
            this.keyId = keyId;
            this.credential = credential;
        }

        public string KeyId => keyId.ToString();

        public byte[] WrapKey(string algorithm, ReadOnlyMemory<byte> key, CancellationToken cancellationToken = default)
            => WrapKeyAsync(algorithm, key, cancellationToken).GetAwaiter().GetResult();

        public Task<byte[]> WrapKeyAsync(string algorithm, ReadOnlyMemory<byte> key, CancellationToken cancellationToken = default)
            => RunAsync("wrapKey", algorithm, key, cancellationToken);

        public byte[] UnwrapKey(string algorithm, ReadOnlyMemory<byte> encryptedKey, CancellationToken cancellationToken = default)
            => UnwrapKeyAsync(algorithm, encryptedKey, cancellationToken).GetAwaiter().GetResult();

        public Task<byte[]> UnwrapKeyAsync(string algorithm, ReadOnlyMemory<byte> encryptedKey, CancellationToken cancellationToken = default)
            => RunAsync("unwrapKey", algorithm, encryptedKey, cancellationToken);

        private async Task<byte[]> RunAsync(string operation, string algorithm, ReadOnlyMemory<byte> value, CancellationToken cancellationToken)
        {
            string body = JsonSerializer.Serialize(new Dictionary<string, string> { ["alg"] = algorithm, ["value"] = Vault.ToBase64Url(value.ToArray()) });
            JsonElement answer = await Vault.SendAsync(credential, HttpMethod.Post, new Uri(KeyId.TrimEnd('/') + "/" + operation), body, cancellationToken).ConfigureAwait(false);
            return Vault.FromBase64Url(answer.GetProperty("value").GetString());
        }
    }

    public class KeyResolver : IKeyEncryptionKeyResolver
    {
        private readonly TokenCredential credential;

        public KeyResolver(TokenCredential credential)
        {
            this.credential = credential;
        }

        /// <summary>The client of the key that a blob's encryption metadata names.</summary>
        public IKeyEncryptionKey Resolve(string keyId, CancellationToken cancellationToken = default)
            => new CryptographyClient(new Uri(keyId), credential);

        public Task<IKeyEncryptionKey> ResolveAsync(string keyId, CancellationToken cancellationToken = default)
            => Task.FromResult(Resolve(keyId, cancellationToken));
    }
}
