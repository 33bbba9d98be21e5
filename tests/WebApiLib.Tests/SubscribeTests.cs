/*
 * Exercises the subscription and registry calls against the shared test server and checks each
 * answer against the server's configuration. Each test makes its own account through the fixture,
 * so no test relies on another test's data.
 */
namespace WebApiLib.Tests
{
    // Subscription and the registry.
    [Collection("server")]
    public class SubscribeTests
    {
        private readonly ServerFixture server;

        public SubscribeTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void A_new_user_sees_no_subscription()
        {
            var (token, _) = server.NewUser();
            Assert.True(server.Api.SubscribeGetLicense(token, out var license).Success);
            // A fresh account has no activation and no subscription. subscriptionStatus is
            // compared through ToString because the result carries it as text, while
            // serverRegisterStatus is compared as the enum.
            Assert.Equal(GetLicenseResult.serverRegisterStatus.NOT_ACTIVED, license.data.serverRegisterStatus);
            Assert.Equal(GetLicenseResult.subscriptionStatus.NONE.ToString(), license.data.subscriptionStatus);
        }

        [Fact]
        public async Task Subscription_url_is_at_the_stand_in_for_the_account()
        {
            var (token, guid) = server.NewUser();
            Assert.True(server.Api.GetSubscriptionURL(token, out var url).Success);
            // The URL must be the server URL followed by the configured SubscriptionPath and must
            // contain the account guid. The async variant must return the very same URL.
            Assert.StartsWith(server.Url + server.Settings["SubscriptionPath"], url);
            Assert.Contains(guid, url);
            var (ret, asyncUrl) = await server.Api.GetSubscriptionURLAsync(token);
            Assert.True(ret.Success);
            Assert.Equal(url, asyncUrl);
        }

        [Fact]
        public void Subscription_without_a_token_is_401()
        {
            // An empty token is answered with 401.
            Assert.Equal(401, server.Api.GetSubscriptionURL("", out _).RetCode);
        }

        [Fact]
        public void Registry_comes_from_the_settings()
        {
            var (token, _) = server.NewUser();
            Assert.True(server.Api.getAllRegistry(token, out var registry).Success);
            // Compares the count and the first entry's hwid with the Registry section, which
            // assumes the settings hold at least one entry or entries[0] throws.
            var entries = server.Settings.GetSection("Registry").GetChildren().ToList();
            Assert.Equal(entries.Count, registry.data.Count);
            Assert.Equal(entries[0]["hwid"], registry.data[0].hwid);
        }
    }
}
