// The business-card server's stand-in: my card (MyCard.MyCardService): each account's two cards.
using WebApiLib;
using WebApiLib.MyCard;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapMyCard(WebApplication app)
        {
            app.Map(this, "/api/my_card/get_setting", call =>
                Api.Ok(call.Account.MyCards.Select(c => new MyCardSetting { myCardId = c.Id, enabled = c.Enabled }).ToList()));
            app.Map(this, "/api/my_card/get", call => Api.Ok(MyCardOf(call).Info));
            app.Map(this, "/api/my_card/get_image", call =>
            {
                var card = MyCardOf(call);
                if (!Enum.TryParse<IMAGETYPE>(call.Required("imageType"), out var type)) throw new ApiException(422, "Unknown imageType.");
                var image = type == IMAGETYPE.FRONT ? card.Info.frontImage : type == IMAGETYPE.REAR ? card.Info.rearImage : card.Info.logoImage;
                if (string.IsNullOrEmpty(image)) throw new ApiException(404, "The card has no " + type + " image.");
                return Api.Ok(image);
            });
            app.Map(this, "/api/my_card/update", call =>
            {
                var card = MyCardOf(call);
                var info = call.Json<MyCardInfo>();
                foreach (var image in new[] { info.frontImage, info.rearImage, info.logoImage })
                {
                    if (!string.IsNullOrEmpty(image) && !Convert.TryFromBase64String(image, new byte[image.Length], out _)) throw new ApiException(422, "An image is not base64.");
                }
                card.Info = info;
                return Api.Ok(card.Id);
            });
            app.Map(this, "/api/my_card/update_enable_option", call =>
            {
                var card = MyCardOf(call);
                if (!bool.TryParse(call.Required("enabled"), out var enabled)) throw new ApiException(422, "enabled must be true or false.");
                card.Enabled = enabled;
                return Api.Ok(card.Id);
            });
        }

        // The signed-in account's card of the request's myCardId: 404 when it is not one of its two.
        private static OwnCard MyCardOf(Call call)
        {
            var account = call.Account;
            var id = call.Required("myCardId");
            return account.MyCards.FirstOrDefault(c => c.Id == id) ?? throw new ApiException(404, "No card " + id + " of the account.");
        }
    }

    public class OwnCard
    {
        public string Id = Guid.NewGuid().ToString();
        public bool Enabled;
        public MyCardInfo Info = new MyCardInfo();
    }

    public partial class Account
    {
        // The account's two cards of my card.
        public List<OwnCard> MyCards = new List<OwnCard> { new OwnCard(), new OwnCard() };
    }
}
