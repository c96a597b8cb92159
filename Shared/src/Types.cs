using System.Text.RegularExpressions;

namespace Shared
{
    public abstract class IP2PBase
    {
        public int ID;

        public abstract byte[] ToByte();
    }

    public enum ConnectionTypes : byte
    {
        RELAY
    }

    public enum P2PTypes : byte
    {
        Relay
    }

    public enum ActorTypes : byte
    {
        Admin,
        Student,
        Agent,
        RemoteViewerProgram
    }

    public enum NotificationsTypes : byte
    {
        RequestCancelled
    }

    public enum BroadcastTypes : byte
    {
        None,
        Route,
        Broadcast
    }

    public enum DataTypes : byte
    {
        TryAdminLogin,
        TryStudentLogin,
        RequestDesktopView,
        Typing,
        ChatMessage,
        ScreenRequest,
        Notification,
        ControlStart,
        ControlEnd,
        TransferControl,
        MemberRequest
    }

    public static class Instance
    {
        public static string Name = "3T傳輸視頻檢視器";

        public static string[] Colors = new string[]
        {
            "Red", "Green", "Blue", "Purple", "Teal", "Maroon", "Navy", "Olive",
            "DarkOrange", "DarkCyan", "Crimson", "SteelBlue", "SeaGreen", "Brown"
        };
    }

    public static class Methods
    {
        static readonly Regex UrlPattern = new Regex(@"\b(https?://|www\.)[^\s<]+", RegexOptions.IgnoreCase);

        public static string DetectUrl(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            return UrlPattern.Replace(text, match =>
            {
                var href = match.Value.StartsWith("www.", System.StringComparison.OrdinalIgnoreCase) ? "http://" + match.Value : match.Value;
                return "<a href=\"" + href + "\" target=\"_blank\">" + match.Value + "</a>";
            });
        }
    }
}
