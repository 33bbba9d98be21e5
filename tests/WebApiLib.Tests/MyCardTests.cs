/*
 * Checks the "my card" calls for a new user against the shared in-process server. The first test
 * writes the second card slot, enables it, and reads back its fields, its front image and the
 * enabled flags. The second test shows that another account cannot read the card.
 */
using WebApiLib.MyCard;

namespace WebApiLib.Tests
{
    [Collection("server")]
    public class MyCardTests
    {
        private readonly ServerFixture server;

        public MyCardTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Update_and_read_back_my_card_and_its_image()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            // A new account has two card slots with distinct ids; the test writes to the second.
            Assert.True(api.GetMyCardSetting(token, out var first, out var second).Success);
            Assert.NotEqual(first.myCardId, second.myCardId);
            // Five bytes as base64; the image comes back in the same base64 form, so the strings
            // compare directly.
            var front = Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5 });
            var card = new MyCardInfo { fullname = "Ann Lee", company = "Lee Co", email = "ann@example.com", frontImage = front };
            Assert.True(api.UpdateMyCard(token, second.myCardId, card).Success);
            Assert.True(api.UpdateMyCardEnableOption(token, second.myCardId, true).Success);
            Assert.True(api.GetMyCard(token, second.myCardId, out var read).Success);
            Assert.Equal((card.fullname, card.company, card.email), (read.fullname, read.company, read.email));
            Assert.True(api.GetMyCardImage(token, second.myCardId, IMAGETYPE.FRONT, out var image).Success);
            Assert.Equal(front, image);
            // The result is not checked here; only the two enabled flags are.
            api.GetMyCardSetting(token, out var s1, out var s2);
            // Only the slot enabled above is true; the untouched first slot stays false.
            Assert.Equal((false, true), (s1.enabled, s2.enabled));
        }

        [Fact]
        public void Another_accounts_card_is_404()
        {
            var (owner, _) = server.NewUser();
            var (other, _) = server.NewUser();
            server.Api.GetMyCardSetting(owner, out var card, out _);
            // The other account gets 404, not 403, for a card id that exists.
            Assert.Equal(404, server.Api.GetMyCard(other, card.myCardId, out _).RetCode);
        }
    }
}
