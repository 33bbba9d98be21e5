// The business-card server's stand-in: notices (PrivateContactService, notice part).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapNotices(WebApplication app)
        {
        }
    }
}
