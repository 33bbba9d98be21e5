// The business-card server's stand-in: the one in-memory store of all areas (each area adds its part in its own file).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public readonly IConfiguration Settings;
        public readonly DateTime BuildTime = DateTime.Now;
        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly Dictionary<string, Contact> Contacts = new Dictionary<string, Contact>();
        public readonly Dictionary<string, Category> Categories = new Dictionary<string, Category>();
        // What was exported to the outside services (Salesforce, the contact server), for whom and when.
        public readonly List<Export> Exports = new List<Export>();

        public Store(IConfiguration settings)
        {
            Settings = settings;
            var admin = new Account
            {
                Email = settings["Admin:Email"],
                Password = settings["Admin:Password"],
                Name = settings["Admin:Name"],
                Role = "ADMIN"
            };
            Accounts[admin.Guid] = admin;
        }

        public static string Time(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss");

        // The account of the request's X-Auth-Token: 401 when it is missing, unknown, ended or expired.
        public Account Authorize(HttpContext ctx)
        {
            string token = ctx.Request.Headers["X-Auth-Token"];
            if (string.IsNullOrEmpty(token) || !Sessions.TryGetValue(token, out var session) || session.Expired < DateTime.Now
                || !Accounts.TryGetValue(session.AccountGuid, out var account))
            {
                throw new ApiException(401, "Invalid or expired X-Auth-Token.");
            }
            return account;
        }

        // The signed-in account, which must be an admin: 403 otherwise.
        public Account AuthorizeAdmin(HttpContext ctx)
        {
            var account = Authorize(ctx);
            if (account.Role != "ADMIN")
            {
                throw new ApiException(403, "Only an administrator may call this.");
            }
            return account;
        }
    }

    // An account; each area adds the fields it keeps in its own file.
    public partial class Account
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public string Email, Password, Name, Role;
        public DateTime CreateDate = DateTime.Now;
    }

    // A sign-in: its token, account and the platform it came from.
    public class Session
    {
        public string Token = System.Guid.NewGuid().ToString("N");
        public string AccountGuid;
        public LoginData.platform Platform;
        public DateTime Created = DateTime.Now, Expired;
    }

    // A contact card, owned by an account; Data is what the library reads back (guid, fields, times, flags).
    public partial class Contact
    {
        public SyncContactGetDataResult.Data Data;
        public string OwnerGuid;
        public bool Deleted;
        public DateTime Modified = DateTime.Now;
        public HashSet<string> Categories = new HashSet<string>();
        public Dictionary<IMAGETYPE, byte[]> Images = new Dictionary<IMAGETYPE, byte[]>();
        // The accounts it is shared with, and whether each has downloaded it.
        public Dictionary<string, bool> SharedTo = new Dictionary<string, bool>();
    }

    public class Export
    {
        public string AccountGuid, Target, SalesforceTarget, SalesforceAccountId;
        public List<string> ContactGuids;
        public DateTime Time = DateTime.Now;
    }

    // A category of an account's contacts; ParentGuid null for the first layer.
    public partial class Category
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public string Name, OwnerGuid, ParentGuid;
        public int Order;
        public bool Toggled;
        public CATEGORYTYPE Type;
        public DateTime UpdateTime = DateTime.Now;
    }
}
