// The business-card server's stand-in: builds the web app, loads the first state from appsettings.json and maps every area.
namespace WebApiServer
{
    public static class StubServer
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            var app = builder.Build();
            var store = new Store(app.Configuration);
            store.MapSystem(app);
            store.MapAuth(app);
            store.MapAccounts(app);
            store.MapCategories(app);
            store.MapContacts(app);
            store.MapNotices(app);
            store.MapSharedContacts(app);
            store.MapSearch(app);
            store.MapSync(app);
            store.MapUserSettings(app);
            store.MapCrm(app);
            store.MapAdminSettings(app);
            store.MapRegistry(app);
            store.MapSubscribe(app);
            store.MapMyCard(app);
            return app;
        }
    }
}
