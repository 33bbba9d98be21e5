// The business-card server's stand-in: subscription (SubscribeService); a billing stand-in: it answers unpaid.
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSubscribe(WebApplication app)
        {
            app.Map(this, "/api/subscribe/get_license", call =>
            {
                call.Account.ToString();
                return Api.Ok(License());
            });
            // The subscription page of the signed-in account, at the stand-in's own address.
            app.Map(this, "/api/subscribe/get_subscription_url", call =>
            {
                var account = call.Account;
                var request = call.Context.Request;
                return Api.Ok(request.Scheme + "://" + request.Host + Settings["SubscriptionPath"] + "?accountGuid=" + account.Guid);
            });
        }
    }
}
