// The business-card server's stand-in: admin settings (AdminUserSettingsService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapAdminSettings(WebApplication app)
        {
        }
    }
}
