// The business-card server's stand-in: private contacts, their images and exports (PrivateContactService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapContacts(WebApplication app)
        {
        }
    }
}
