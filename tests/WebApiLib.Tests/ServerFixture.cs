using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using WebApiServer;

namespace WebApiLib.Tests
{
    // Starts the server's stand-in in-process on a free 127.0.0.1 port, once for all tests.
    public class ServerFixture : IDisposable
    {
        public readonly string Url;
        public readonly IConfiguration Settings;
        private readonly WebApplication app;

        public ServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            app = StubServer.Create(new[] { "--urls", Url });
            app.StartAsync().GetAwaiter().GetResult();
            Settings = app.Configuration;
        }

        public WebApi Api => new WebApi(Url);

        // Signs in the admin of the stand-in's settings and returns the token.
        public string AdminToken()
        {
            Assert.True(Api.Login(Settings["Admin:Email"], Settings["Admin:Password"], LoginData.platform.WINDOWS, out var login).Success);
            return login.data.token;
        }

        // Creates a new user account (by the admin) and signs it in; returns the token and the account's guid.
        public (string token, string guid) NewUser(string name = "User")
        {
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            Assert.True(Api.Admin_CreateAccount(AdminToken(), new AccountData { email = email, name = name, role = "USER" }, out var created).Success);
            Assert.True(Api.Login(email, Settings["NewAccountPassword"], LoginData.platform.WINDOWS, out var login).Success);
            return (login.data.token, created.data);
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
