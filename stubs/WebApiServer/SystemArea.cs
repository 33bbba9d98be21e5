// The business-card server's stand-in: the server's system calls (SytemService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSystem(WebApplication app)
        {
            app.Map(this, "/system/GetVersionInfo", call => Api.Ok(Settings.GetSection("VersionInfo").Get<GetVersionInfo.Data>()));
        }
    }
}
