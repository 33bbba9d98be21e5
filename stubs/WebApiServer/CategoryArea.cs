// The business-card server's stand-in: multi-layer categories (MultiLayerCategoryService).
using Newtonsoft.Json;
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
                call.Account.ToString();
                var owner = KnownAccount(call.Required("accountGuid"));
                var parent = Parent(owner.Guid, call.Param("parentCategoryGuid"));
                bool mark = string.Equals(call.Param("needMarkHasChild"), "true", StringComparison.OrdinalIgnoreCase);
                return Api.Ok(Children(owner.Guid, parent).Select(c => Layer(c, mark)).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_all_by_account", call =>
            {
                call.Account.ToString();
                return Api.Ok(Tree(KnownAccount(call.Required("accountGuid")).Guid, null).Select(c => Layer(c, true)).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_list_for_move", call =>
            {
                call.Account.ToString();
                var owner = KnownAccount(call.Required("accountGuid"));
                var moved = OwnedCategory(owner.Guid, call.Required("movedCategoryGuid"));
                var left = Tree(owner.Guid, moved.Guid).ToHashSet();
                return Api.Ok(Tree(owner.Guid, null).Where(c => c != moved && !left.Contains(c)).Select(c => Layer(c, true)).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_toggled_list", call =>
            {
                var caller = call.Account;
                return Api.Ok(Categories.Values.Where(c => c.OwnerGuid == caller.Guid && c.Toggled).OrderBy(c => c.ToggledOrder).Select(c => Layer(c, true)).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_by_name", call =>
            {
                var caller = call.Account;
                var name = CategoryName(call.Required("categoryName"));
                var owner = string.IsNullOrEmpty(call.Param("categoryOwnerGuid")) ? caller : KnownAccount(call.Param("categoryOwnerGuid"));
                var found = Children(owner.Guid, Parent(owner.Guid, call.Param("parentCategoryGuid"))).FirstOrDefault(c => c.Name == name);
                if (found == null) throw new ApiException(404, "No category named " + name + " there.");
                return Api.Ok(new GetByNameResult.Data
                {
                    guid = found.Guid, name = found.Name, categoryType = found.Type, updateTime = Time(found.UpdateTime),
                    parentCategoryGuid = found.ParentGuid, isToggled = found.Toggled, hasChildren = Categories.Values.Any(x => x.ParentGuid == found.Guid)
                });
            });
            app.Map(this, "/api/multi_layer_category/create_with_layers", call =>
            {
                var vo = call.Json<CreateWithLayersVo>();
                var owner = CategoryOwner(call, vo.ownerAccountGuid);
                if (string.IsNullOrWhiteSpace(vo.categoryPath)) throw new ApiException(422, "categoryPath is required.");
                var names = vo.categoryPath.Split(Settings["CategoryPathSeparator"], StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
                if (names.Length == 0) throw new ApiException(422, "categoryPath names no category.");
                string parent = null;
                foreach (var name in names)
                {
                    parent = (Children(owner.Guid, parent).FirstOrDefault(c => c.Name == name) ?? NewCategory(owner.Guid, name, parent)).Guid;
                }
                return Api.Ok(parent);
            });
            app.Map(this, "/api/multi_layer_category/update_name", call =>
            {
                var category = OwnedCategory(call.Account.Guid, call.Required("categoryGuid"));
                var name = CategoryName(call.Required("categoryName"));
                CheckFreeName(category.OwnerGuid, category.ParentGuid, name, category);
                category.Name = name;
                category.UpdateTime = DateTime.Now;
                return Api.Ok(category.Guid);
            });
            app.Map(this, "/api/multi_layer_category/move", call =>
            {
                var owner = CategoryOwner(call, call.Param("categoryOwnerGuid"));
                var moved = OwnedCategory(owner.Guid, call.Required("movedCategoryGuid"));
                var target = Parent(owner.Guid, call.Param("targetParentCategoryGuid"));
                if (target == moved.Guid || Tree(owner.Guid, moved.Guid).Any(c => c.Guid == target)) throw new ApiException(422, "A category can't move under itself or its descendants.");
                if (target == moved.ParentGuid) return Api.Ok(moved.Guid);
                CheckFreeName(owner.Guid, target, moved.Name);
                moved.Order = Children(owner.Guid, target).Select(c => c.Order + 1).DefaultIfEmpty(0).Max();
                moved.ParentGuid = target;
                moved.UpdateTime = DateTime.Now;
                return Api.Ok(moved.Guid);
            });
            app.Map(this, "/api/multi_layer_category/delete", call =>
            {
                var category = OwnedCategory(call.Account.Guid, call.Required("categoryGuid"));
                var removed = Tree(category.OwnerGuid, category.Guid).Select(c => c.Guid).Append(category.Guid).ToHashSet();
                foreach (var guid in removed) Categories.Remove(guid);
                foreach (var contact in Contacts.Values.Where(c => c.Categories.RemoveWhere(removed.Contains) > 0)) contact.Modified = DateTime.Now;
                return Api.Ok(removed.Count.ToString());
            });
            app.Map(this, "/api/multi_layer_category/toggle_categories", call =>
            {
                var vo = call.Json<ToggleCategoriesVo>();
                var caller = call.Account;
                var list = (vo.list ?? new List<string>()).Select(g => OwnedCategory(caller.Guid, g)).ToList();
                if (list.Count == 0) throw new ApiException(422, "list is required.");
                int next = Categories.Values.Where(c => c.OwnerGuid == caller.Guid && c.Toggled).Select(c => c.ToggledOrder + 1).DefaultIfEmpty(0).Max();
                foreach (var category in list.Where(c => c.Toggled != vo.setAsToggled))
                {
                    category.Toggled = vo.setAsToggled;
                    category.ToggledOrder = vo.setAsToggled ? next++ : 0;
                    category.UpdateTime = DateTime.Now;
                }
                return Api.Ok(list.Count.ToString());
            });
            app.Map(this, "/api/multi_layer_category/set_order_for_toggled_categories", call =>
            {
                var vo = call.Json<SetOrderForToggledCategoriesVo>();
                var caller = call.Account;
                var list = (vo.list ?? new List<string>()).Select(g => OwnedCategory(caller.Guid, g)).Distinct().ToList();
                if (list.Count == 0) throw new ApiException(422, "list is required.");
                if (list.Any(c => !c.Toggled)) throw new ApiException(422, "Only toggled categories have a toggled order.");
                var rest = Categories.Values.Where(c => c.OwnerGuid == caller.Guid && c.Toggled && !list.Contains(c)).OrderBy(c => c.ToggledOrder);
                int order = 0;
                foreach (var category in list.Concat(rest).ToList()) category.ToggledOrder = order++;
                return Api.Ok(list.Count.ToString());
            });
            app.Map(this, "/api/multi_layer_category/add_or_set_categories", call =>
            {
                var vo = call.Json<CategoriesMultiLayerVo>();
                var caller = call.Account;
                var categories = (vo.categoryGuids ?? new List<string>()).Select(g => OwnedCategory(caller.Guid, g).Guid).ToList();
                if (vo.contactGuids == null || vo.contactGuids.Count == 0) throw new ApiException(422, "contactGuids is required.");
                if (categories.Count == 0 && vo.setBehavior == BehaviorType.ADD) throw new ApiException(422, "categoryGuids is required.");
                var contacts = vo.contactGuids.Distinct().ToDictionary(g => g ?? "", g => Contacts.TryGetValue(g ?? "", out var c) && !c.Deleted
                    && c.OwnerGuid == caller.Guid ? c : throw new ApiException(404, "Unknown contact " + g + "."));
                foreach (var contact in contacts.Values)
                {
                    if (vo.setBehavior == BehaviorType.SET) contact.Categories.Clear();
                    contact.Categories.UnionWith(categories);
                    contact.Modified = DateTime.Now;
                }
                return Api.Ok(contacts.Select(c => new CategoriesMultiLayerResult.Datum { guid = c.Key, data = string.Join(",", c.Value.Categories) }).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_contact_number_shared_by_account_uncategory", call =>
            {
                var owner = KnownAccount(call.Required("accountGuid"));
                return Api.Ok(SharedUncategorized(call.Account, owner).Count().ToString());
            });
            app.Map(this, "/api/multi_layer_category/get_contact_number_shared_by_categories", call =>
            {
                var vo = call.Json<GetContactNumberSharedByCategoriesVo>();
                var caller = call.Account;
                var owner = KnownAccount(vo.categoryOwnerGuid ?? "");
                var categories = (vo.categoryGuids ?? new List<string>()).Select(g => OwnedCategory(owner.Guid, g)).ToList();
                return Api.Ok(categories.Select(c => new GetContactNumberSharedByCategoriesResult.Datum { guid = c.Guid, data = SharedIn(caller, c).Count() }).ToList());
            });
            app.Map(this, "/api/multi_layer_category/get_contacts_shared_by_account_uncategory", call =>
            {
                var vo = call.Json<SharedContactsByAccountConfig>();
                var caller = call.Account;
                var owner = KnownAccount(vo.accountGuid ?? "");
                var page = SharedPage(caller, SharedUncategorized(caller, owner), vo.intervalFilter?.timeStart, vo.intervalFilter?.timeEnd,
                    vo.pageInfo?.fieldOrderBy, vo.pageInfo?.ascendingOrder ?? true, vo.pageInfo?.numberPerPage ?? 0, vo.pageInfo?.pageIndex ?? 0);
                return JsonConvert.DeserializeObject<GetContactsSharedByAccountUncategoryResult>(JsonConvert.SerializeObject(page));
            });
            app.Map(this, "/api/multi_layer_category/get_contacts_shared_by_category", call =>
            {
                var vo = call.Json<GetContactsSharedByCategoryVo>();
                var caller = call.Account;
                var owner = KnownAccount(vo.categoryOwnerAccountGuid ?? "");
                var category = OwnedCategory(owner.Guid, vo.categoryGuid);
                return SharedPage(caller, SharedIn(caller, category), vo.intervalFilter?.timeStart, vo.intervalFilter?.timeEnd,
                    vo.pageInfo?.fieldOrderBy.ToString(), vo.pageInfo?.ascendingOrder ?? true, vo.pageInfo?.numberPerPage ?? 0, vo.pageInfo?.pageIndex ?? 0);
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

        // The descendants of a parent (null: all the owner's categories), layer by layer in depth-first order.
        private IEnumerable<Category> Tree(string ownerGuid, string parentGuid) =>
            Children(ownerGuid, parentGuid).SelectMany(c => Tree(ownerGuid, c.Guid).Prepend(c));

        // The contacts the owner shares with the caller: those in none of the owner's categories, or those in one category.
        private IEnumerable<Contact> SharedWith(Account caller, Account owner) =>
            Contacts.Values.Where(c => !c.Deleted && c.OwnerGuid == owner.Guid && c.SharedTo.ContainsKey(caller.Guid));

        private IEnumerable<Contact> SharedUncategorized(Account caller, Account owner) =>
            SharedWith(caller, owner).Where(c => !c.Categories.Any(g => Categories.TryGetValue(g, out var x) && x.OwnerGuid == owner.Guid));

        private IEnumerable<Contact> SharedIn(Account caller, Category category) =>
            SharedWith(caller, KnownAccount(category.OwnerGuid)).Where(c => c.Categories.Contains(category.Guid));

        // One page (pageIndex from 0; numberPerPage 0: all) of shared contacts created in the interval, in the asked order.
        private GetContactsSharedByCategoryResult SharedPage(Account caller, IEnumerable<Contact> contacts, string start, string end,
            string orderBy, bool ascending, int perPage, int pageIndex)
        {
            var rows = contacts.Select(c => SharedRow(caller, c)).Where(r => InInterval(r.createdTime, start, end)).ToList();
            Func<GetContactsSharedByCategoryResult.Datum, string> key = orderBy == fieldOrderBy.FULL_NAME.ToString() ? r => r.fullname
                : orderBy == fieldOrderBy.COMPANY.ToString() ? r => r.company : r => r.createdTime;
            rows = (ascending ? rows.OrderBy(key) : rows.OrderByDescending(key)).ToList();
            if (perPage < 0 || pageIndex < 0) throw new ApiException(422, "numberPerPage and pageIndex can't be negative.");
            int size = perPage == 0 ? Math.Max(rows.Count, 1) : perPage;
            return new GetContactsSharedByCategoryResult
            {
                errorCode = 200, message = "success", totalCount = rows.Count, totalPages = (rows.Count + size - 1) / size,
                data = rows.Skip(pageIndex * size).Take(size).ToList()
            };
        }

        private static bool InInterval(string time, string start, string end) =>
            (string.IsNullOrEmpty(start) || string.CompareOrdinal(time, start) >= 0) && (string.IsNullOrEmpty(end) || string.CompareOrdinal(time, end) <= 0);

        private GetContactsSharedByCategoryResult.Datum SharedRow(Account caller, Contact c)
        {
            var name = c.Data?.names?.FirstOrDefault();
            var job = c.Data?.jobinfos?.FirstOrDefault();
            var exported = Exports.Where(e => e.AccountGuid == caller.Guid && e.ContactGuids != null && e.ContactGuids.Contains(c.Data?.guid)).Select(e => e.Target).ToList();
            return new GetContactsSharedByCategoryResult.Datum
            {
                contactGuid = c.Data?.guid, fullname = string.Join(" ", new[] { name?.firstName, name?.middleName, name?.lastName }.Where(n => !string.IsNullOrEmpty(n))),
                company = job?.companyName, department = job?.department, jobTitle = job?.jobTitle, createdTime = c.Data?.createTime ?? "",
                contactImageNum = c.Images.Count, iscorrected = c.Data?.beCorrected ?? false, isdownloadedtoprivate = c.SharedTo[caller.Guid],
                isexportedtosalesforce = exported.Contains(SURPORTCRM.SALESFORCE.ToString()), isexportedtosugarcrm = exported.Contains(SURPORTCRM.SUGAR_CRM.ToString()),
                ownerAccountGuid = c.OwnerGuid, ownerAccountName = Accounts.TryGetValue(c.OwnerGuid, out var owner) ? owner.Name : null
            };
        }

        private GetOneLayerListResult.Datum Layer(Category c, bool markChildren) => new GetOneLayerListResult.Datum
        {
            guid = c.Guid, name = c.Name, categoryType = c.Type, parentCategoryGuid = c.ParentGuid, isToggled = c.Toggled,
            updateTime = Time(c.UpdateTime), hasChildren = markChildren && Categories.Values.Any(x => x.ParentGuid == c.Guid),
            Count = Contacts.Values.Count(x => !x.Deleted && x.Categories.Contains(c.Guid))
        };
    }

    public partial class Category
    {
        // The place among the owner's toggled categories (GetToggledList, SetOrderForToggledCategories).
        public int ToggledOrder;
    }
}
