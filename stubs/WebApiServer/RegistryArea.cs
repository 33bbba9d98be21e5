// The business-card server's stand-in: the registry (Registry).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapRegistry(WebApplication app)
        {
        }
    }
}
