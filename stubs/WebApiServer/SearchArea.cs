// The business-card server's stand-in: the keyword and advanced searches (NormalSearch, AdvancedSearchService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSearch(WebApplication app)
        {
        }
    }
}
