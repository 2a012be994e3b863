// Stand-in for Azure.Identity's ClientSecretCredential, which SharedLogics.cred makes from App.config's tenantID, clientId
// and clientSecret: a plain stand-in for the sign-in service, which it never reaches. Each request gets a new access token
// of its own, valid for an hour.
using Azure.Core;

namespace Azure.Identity
{
    public class ClientSecretCredential : TokenCredential
    {
        public ClientSecretCredential(string tenantId, string clientId, string clientSecret)
        {
        }

        public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken)
        {
            return new AccessToken(Guid.NewGuid().ToString("N"), DateTimeOffset.UtcNow.AddHours(1));
        }

        public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken)
        {
            return new ValueTask<AccessToken>(GetToken(requestContext, cancellationToken));
        }
    }
}
