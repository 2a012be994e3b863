namespace ServiceTemplate
{
    /// <summary>
    /// The client BaseCore.queueProcedureLines2 makes for each run of procedure lines and hands to
    /// HandleProcedure; the first commit shows no service call made through it.
    /// </summary>
    public class courierWebserviceClient
    {
    }
}
