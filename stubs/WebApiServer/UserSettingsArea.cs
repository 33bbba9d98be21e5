// The business-card server's stand-in: the user's settings (NormalUserSettingsService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapUserSettings(WebApplication app)
        {
        }
    }
}
