/*
 * Charges a card through the Authorize.Net production endpoint as a single authorize-and-capture
 * request and prints the outcome to the console. When the charge is approved, it records the
 * payment through a MySQL stored procedure on the shared connection in coreShared. Run sets the
 * static RunEnvironment and MerchantAuthentication on ApiOperationBase before it builds the
 * request, so those settings stay in force for later controller calls in the process. The response
 * is returned in every case.
 */
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers;
using AuthorizeNet.Api.Controllers.Bases;
using System;
using Folio.SharedDataStructure;
using MySql.Data.MySqlClient;
using static Folio.SharedDataStructure.SharedLogics;

namespace Core
{
  public class ChargeCreditCard
  {
    /// <summary>
    /// Failures are only printed, so callers must inspect the returned response themselves, and a
    /// null return means the service gave no response.
    /// </summary>
    public ANetApiResponse Run(string ApiLoginID, string ApiTransactionKey, decimal amount, string cardNumber, string expirationDate, string cardCode)
    {
      Console.WriteLine("Charge Credit Card Sample");

      ApiOperationBase<ANetApiRequest, ANetApiResponse>.RunEnvironment = AuthorizeNet.Environment.PRODUCTION;

      // define the merchant information (authentication / transaction id)
      ApiOperationBase<ANetApiRequest, ANetApiResponse>.MerchantAuthentication = new merchantAuthenticationType()
      {
        name = ApiLoginID,
        ItemElementName = ItemChoiceType.transactionKey,
        Item = ApiTransactionKey,
      };

      var creditCard = new creditCardType
      {
        cardNumber = cardNumber,
        expirationDate = expirationDate,
        cardCode = cardCode,
      };

      var paymentType = new paymentType { Item = creditCard };

      // An auth-capture transaction authorizes and settles the amount in one request, with no
      // separate capture step.
      var transactionRequest = new transactionRequestType
      {
        transactionType = transactionTypeEnum.authCaptureTransaction.ToString(),    // charge the card

        amount = amount,
        payment = paymentType
      };

      var request = new createTransactionRequest { transactionRequest = transactionRequest };

        // instantiate the controller that will call the service
        var controller = new createTransactionController(request);
        controller.Execute();

      // get the response from the service (errors contained if any)
      var response = controller.GetApiResponse();

        Console.WriteLine(amount);
      //validate
      if (response != null)
      {
        // Approval needs both an Ok result code and non-null transaction messages; an Ok code with
        // null messages falls to the failure branch below.
        if (response.messages.resultCode == messageTypeEnum.Ok)
        {
          if (response.transactionResponse.messages != null)
          {
            Console.WriteLine("Successfully created transaction with Transaction ID: " + response.transactionResponse.transId);
            Console.WriteLine("Response Code: " + response.transactionResponse.responseCode);
            Console.WriteLine("Message Code: " + response.transactionResponse.messages[0].code);
            Console.WriteLine("Description: " + response.transactionResponse.messages[0].description);
            Console.WriteLine("Success, Auth Code : " + response.transactionResponse.authCode);
          
                // The payment row is written only after approval, and finally closes the
                // connection even if the insert throws, though that exception still reaches the
                // caller after the card was charged.
                coreShared.con.Open();
                try
                {

                    coreShared.cmd = new MySqlCommand("payments.new_cardPayment", coreShared.con);
                    coreShared.cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    coreShared.cmd.Parameters.Add(new MySqlParameter("UserIDIn", SharedDataStructures.user_id));
                    coreShared.cmd.Parameters.Add(new MySqlParameter("AmountIn", amount));
                    // Only the last four characters are stored, so "4111111111111111" becomes
                    // "1111"; a number shorter than four characters makes Substring throw
                    // ArgumentOutOfRangeException.
                    coreShared.cmd.Parameters.Add(new MySqlParameter("CardNumberIn", cardNumber.Substring(cardNumber.Length - 4)));
                    coreShared.cmd.Parameters.Add(new MySqlParameter("ExpirationDateIn", expirationDate));
                    // The security code is passed as null, so it is never written to the payment
                    // record.
                    coreShared.cmd.Parameters.Add(new MySqlParameter("CVVIn", null));
                    coreShared.cmd.Parameters.Add(new MySqlParameter("ClientTimeIN", SharedLogics.GetNistTime1()));
                    // The gateway's transaction id is stored as the confirmation, which ties the
                    // database row to the charge.
                    coreShared.cmd.Parameters.Add(new MySqlParameter("ConfirmationIN", response.transactionResponse.transId));

                coreShared.cmd.ExecuteNonQuery();
                }
                finally
                {

                    coreShared.con.Close();
                }

            Console.WriteLine("Successfully created transaction with Transaction ID: " + response.transactionResponse.transId);

          }
          else
          {
            Console.WriteLine("Failed Transaction.");
            if (response.transactionResponse.errors != null)
            {
              Console.WriteLine("Error Code: " + response.transactionResponse.errors[0].errorCode);
              Console.WriteLine("Error message: " + response.transactionResponse.errors[0].errorText);
            }
          }
        }
        else
        {
          // A non-Ok result prefers the transaction-level errors, and without them it prints the
          // first top-level message code and text.
          Console.WriteLine("Failed Transaction.");
          if (response.transactionResponse != null && response.transactionResponse.errors != null)
          {
            Console.WriteLine("Error Code: " + response.transactionResponse.errors[0].errorCode);
            Console.WriteLine("Error message: " + response.transactionResponse.errors[0].errorText);
          }
          else
          {
            Console.WriteLine("Error Code: " + response.messages.message[0].code);
            Console.WriteLine("Error message: " + response.messages.message[0].text);
          }
        }
      }
      else
      {
        Console.WriteLine("Null Response.");
      }

      return response;
    }
  }
}
