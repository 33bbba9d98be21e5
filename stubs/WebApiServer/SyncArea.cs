// The business-card server's stand-in: contact sync (SyncService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSync(WebApplication app)
        {
        }
    }
}
