/*
 * Groups fixed strings for the notification hub connection. Because they are const, compiled
 * callers embed the values.
 */
namespace ALTELIN.Util
{
    public class Constant
    {
        public const string ConnectionString = "Endpoint=sb://notifyhub-ns.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<SHARED_ACCESS_KEY>";

        public const string NotificationHubPath = "belnonix";

        public const string SenderID = "<SENDER_ID>";
    }
}
