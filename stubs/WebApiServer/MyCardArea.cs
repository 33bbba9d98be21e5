// The business-card server's stand-in: my card (MyCard.MyCardService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapMyCard(WebApplication app)
        {
        }
    }
}
