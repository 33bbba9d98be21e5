// The business-card server's stand-in: CRM, contact-server and QContactz export settings (NormalUserSettingsService); Salesforce, the contact server and QContactz are outside services kept here as plain in-memory stand-ins.
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapCrm(WebApplication app)
        {
        }
    }
}
