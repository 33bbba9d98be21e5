// The business-card server's stand-in: multi-layer categories (MultiLayerCategoryService).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapCategories(WebApplication app)
        {
            app.Map(this, "/api/multi_layer_category/create", call =>
            {
                var vo = call.Json<CreateCategoryVo>();
                var owner = CategoryOwner(call, vo.ownerAccountGuid);
                return Api.Ok(NewCategory(owner.Guid, vo.name, Parent(owner.Guid, vo.parentCategoryGuid)).Guid);
            });
            app.Map(this, "/api/multi_layer_category/get_one_layer_list", call =>
            {
                var owner = KnownAccount(call.Required("accountGuid"));
                var parent = Parent(owner.Guid, call.Param("parentCategoryGuid"));
                bool mark = string.Equals(call.Param("needMarkHasChild"), "true", StringComparison.OrdinalIgnoreCase);
                return Api.Ok(Children(owner.Guid, parent).Select(c => Layer(c, mark)).ToList());
            });
        }

        // The account that will own or change categories: the caller when not given; another account only for an admin.
        private Account CategoryOwner(Call call, string accountGuid)
        {
            var caller = call.Account;
            if (string.IsNullOrEmpty(accountGuid) || accountGuid == caller.Guid) return caller;
            var owner = KnownAccount(accountGuid);
            if (caller.Role != "ADMIN") throw new ApiException(403, "Only the owner may change its categories.");
            return owner;
        }

        private Account KnownAccount(string guid)
        {
            if (!Accounts.TryGetValue(guid, out var account)) throw new ApiException(404, "Unknown account " + guid + ".");
            return account;
        }

        // A category of the owner; 404 when unknown or another account's.
        private Category OwnedCategory(string ownerGuid, string guid)
        {
            if (string.IsNullOrEmpty(guid)) throw new ApiException(422, "A category guid is required.");
            if (!Categories.TryGetValue(guid, out var category) || category.OwnerGuid != ownerGuid) throw new ApiException(404, "Unknown category " + guid + ".");
            return category;
        }

        // The parent of a layer: null (the first layer) when not given.
        private string Parent(string ownerGuid, string parentGuid) => string.IsNullOrEmpty(parentGuid) ? null : OwnedCategory(ownerGuid, parentGuid).Guid;

        private IEnumerable<Category> Children(string ownerGuid, string parentGuid) =>
            Categories.Values.Where(c => c.OwnerGuid == ownerGuid && c.ParentGuid == parentGuid).OrderBy(c => c.Order);

        private string CategoryName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ApiException(422, "The category name is required.");
            return name.Trim();
        }

        // Names are unique among the children of one parent (GetByName finds by name under a parent).
        private void CheckFreeName(string ownerGuid, string parentGuid, string name, Category except = null)
        {
            if (Children(ownerGuid, parentGuid).Any(c => c != except && c.Name == name)) throw new ApiException(422, "A category named " + name + " exists there.");
        }

        private Category NewCategory(string ownerGuid, string name, string parentGuid)
        {
            name = CategoryName(name);
            CheckFreeName(ownerGuid, parentGuid, name);
            var category = new Category
            {
                Name = name, OwnerGuid = ownerGuid, ParentGuid = parentGuid, Type = CATEGORYTYPE.NORMAL,
                Order = Children(ownerGuid, parentGuid).Select(c => c.Order + 1).DefaultIfEmpty(0).Max()
            };
            Categories[category.Guid] = category;
            return category;
        }

        private GetOneLayerListResult.Datum Layer(Category c, bool markChildren) => new GetOneLayerListResult.Datum
        {
            guid = c.Guid, name = c.Name, categoryType = c.Type, parentCategoryGuid = c.ParentGuid, isToggled = c.Toggled,
            updateTime = Time(c.UpdateTime), hasChildren = markChildren && Categories.Values.Any(x => x.ParentGuid == c.Guid),
            Count = Contacts.Values.Count(x => !x.Deleted && x.Categories.Contains(c.Guid))
        };
    }
}
