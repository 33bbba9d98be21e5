// The business-card server's stand-in: the registry (Registry), from the stand-in's settings.
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapRegistry(WebApplication app)
        {
            app.Map(this, "/api/registry/get_all_registry", call =>
            {
                call.Account.ToString();
                return Api.Ok(Settings.GetSection("Registry").Get<List<getAllRegistryResult.Datum>>() ?? new List<getAllRegistryResult.Datum>());
            });
        }
    }
}
