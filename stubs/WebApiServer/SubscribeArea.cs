// The business-card server's stand-in: subscription (SubscribeService); a billing stand-in: it answers unpaid.
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSubscribe(WebApplication app)
        {
        }
    }
}
