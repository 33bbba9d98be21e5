// The business-card server's stand-in: shared contacts (PublicContactService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSharedContacts(WebApplication app)
        {
        }
    }
}
