// Stand-in for AuthorizeNet (the Authorize.Net payment SDK): only the members that Core's ChargeCreditCard calls.
// Billing: no network is reached, and every transaction is answered as declined unless a test sets
// createTransactionController.TestAnswer for its own call.
using AuthorizeNet.Api.Contracts.V1;

namespace AuthorizeNet
{
    /// <summary>The gateway environment a request would be sent to.</summary>
    public class Environment
    {
        /// <summary>
        /// Unlike the SDK's Environment, which also offers SANDBOX and carries the gateway
        /// addresses, this stub offers only PRODUCTION, and it holds no address.
        /// </summary>
        public static readonly Environment PRODUCTION = new Environment();

        private Environment()
        {
        }
    }
}

namespace AuthorizeNet.Api.Contracts.V1
{
    public class ANetApiRequest
    {
    }

    public class ANetApiResponse
    {
        public messagesType messages { get; set; }
    }

    public enum messageTypeEnum
    {
        Ok,
        Error
    }

    public class messagesType
    {
        public messageTypeEnum resultCode { get; set; }
        public messagesTypeMessage[] message { get; set; }
    }

    public class messagesTypeMessage
    {
        public string code { get; set; }
        public string text { get; set; }
    }

    public enum ItemChoiceType
    {
        transactionKey
    }

    public class merchantAuthenticationType
    {
        public string name { get; set; }
        public ItemChoiceType ItemElementName { get; set; }
        public object Item { get; set; }
    }

    public class creditCardType
    {
        public string cardNumber { get; set; }
        public string expirationDate { get; set; }
        public string cardCode { get; set; }
    }

    public class paymentType
    {
        public object Item { get; set; }
    }

    public enum transactionTypeEnum
    {
        authCaptureTransaction
    }

    public class transactionRequestType
    {
        public string transactionType { get; set; }
        public decimal amount { get; set; }
        public paymentType payment { get; set; }
    }

    public class createTransactionRequest : ANetApiRequest
    {
        public transactionRequestType transactionRequest { get; set; }
    }

    public class createTransactionResponse : ANetApiResponse
    {
        public transactionResponse transactionResponse { get; set; }
    }

    public class transactionResponse
    {
        public string responseCode { get; set; }
        public string authCode { get; set; }
        public string transId { get; set; }
        public transactionResponseMessage[] messages { get; set; }
        public transactionResponseError[] errors { get; set; }
    }

    public class transactionResponseMessage
    {
        public string code { get; set; }
        public string description { get; set; }
    }

    public class transactionResponseError
    {
        public string errorCode { get; set; }
        public string errorText { get; set; }
    }
}

namespace AuthorizeNet.Api.Controllers.Bases
{
    /// <summary>The environment and merchant credentials, shared by every operation whatever its type arguments.</summary>
    public abstract class ApiOperationBase<TQ, TS>
        where TQ : ANetApiRequest
        where TS : ANetApiResponse
    {
        public static Environment RunEnvironment
        {
            get => Shared.RunEnvironment;
            set => Shared.RunEnvironment = value;
        }

        public static merchantAuthenticationType MerchantAuthentication
        {
            get => Shared.MerchantAuthentication;
            set => Shared.MerchantAuthentication = value;
        }
    }

    internal static class Shared
    {
        internal static Environment RunEnvironment;
        internal static merchantAuthenticationType MerchantAuthentication;
    }
}

namespace AuthorizeNet.Api.Controllers
{
    using AuthorizeNet.Api.Controllers.Bases;

    /// <summary>Charges a card: here every request is declined, unless TestAnswer gives the answer.</summary>
    public class createTransactionController : ApiOperationBase<createTransactionRequest, createTransactionResponse>
    {
        private readonly createTransactionRequest request;
        private createTransactionResponse response;

        /// <summary>For tests only: when set, Execute answers with what it returns for the request.</summary>
        public static Func<createTransactionRequest, createTransactionResponse> TestAnswer { get; set; }

        public createTransactionController(createTransactionRequest request)
        {
            this.request = request;
        }

        public void Execute()
        {
            // Unlike the SDK, whose Execute sends the request to the gateway of RunEnvironment,
            // this stub reads neither RunEnvironment nor MerchantAuthentication, so no credentials
            // are checked.
            response = TestAnswer != null ? TestAnswer(request) : Declined();
        }

        /// <summary>The answer to the last Execute; null before it.</summary>
        public createTransactionResponse GetApiResponse() => response;

        private static createTransactionResponse Declined() => new createTransactionResponse
        {
            messages = new messagesType
            {
                resultCode = messageTypeEnum.Error,
                message = new[] { new messagesTypeMessage { code = "E00027", text = "The transaction was unsuccessful." } }
            },
            transactionResponse = new transactionResponse
            {
                responseCode = "2",
                errors = new[] { new transactionResponseError { errorCode = "2", errorText = "This transaction has been declined." } }
            }
        };
    }
}
