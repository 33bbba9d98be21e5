// The business-card server's stand-in: multi-layer categories (MultiLayerCategoryService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapCategories(WebApplication app)
        {
        }
    }
}
