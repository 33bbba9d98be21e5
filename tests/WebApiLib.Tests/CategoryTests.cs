/*
 * Tests the category endpoints with accounts the fixture creates for each test, so every test
 * starts from an empty tree. Helpers create a category or a slash-separated path of categories, or
 * read one layer or the whole flat list. They assert success, so a failing call stops the test
 * with the server's message. The tests cover listing by layer, path creation, lookup by name,
 * renaming, moving, toggling and ordering. They also cover subtree deletion, access by other
 * accounts, and counts and lists of contacts shared between two accounts.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class CategoryTests
    {
        private readonly ServerFixture server;

        public CategoryTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Returns the new category's guid. A null parent makes a top-level category, and a failed
        /// call fails the test with RetMsg.
        /// </summary>
        private string Create(string token, string name, string parent = null)
        {
            var ret = server.Api.CreateCategory(token, new CreateCategoryVo { name = name, parentCategoryGuid = parent }, out var created);
            Assert.True(ret.Success, ret.RetMsg);
            return created.data;
        }

        /// <summary>
        /// An empty parent asks for the top layer; any other parent returns only its direct
        /// children.
        /// </summary>
        private List<GetOneLayerListResult.Datum> Layer(string token, string account, string parent = "")
        {
            Assert.True(server.Api.GetOneLayerList(token, account, parent, true, out var layer).Success);
            return layer.data;
        }

        [Fact]
        public void Created_categories_are_listed_layer_by_layer()
        {
            var (token, guid) = server.NewUser();
            var work = Create(token, "Work");
            Create(token, "Home");
            var clients = Create(token, "Clients", work);
            var top = Layer(token, guid);
            // The top layer keeps creation order, and only Work has a child, so hasChildren is
            // true for it and false for Home.
            Assert.Equal(new[] { "Work", "Home" }, top.Select(c => c.name));
            Assert.True(top[0].hasChildren);
            Assert.False(top[1].hasChildren);
            var second = Layer(token, guid, work);
            Assert.Equal(clients, Assert.Single(second).guid);
            Assert.Equal(work, second[0].parentCategoryGuid);
        }

        /// <summary>
        /// Returns every category of the account in one flat list, whatever its depth.
        /// </summary>
        private List<GetOneLayerListResult.Datum> All(string token, string account)
        {
            Assert.True(server.Api.GetAllByAccount(token, account, out var all).Success);
            return all.data;
        }

        /// <summary>
        /// Creates each missing layer of a slash-separated path and returns the guid of the deepest
        /// one.
        /// </summary>
        private string Path(string token, string path)
        {
            var ret = server.Api.CreatWithLayers(token, new CreateWithLayersVo { categoryPath = path }, out var created);
            Assert.True(ret.Success, ret.RetMsg);
            return created.data;
        }

        [Fact]
        public void Layers_created_from_a_path_are_read_back()
        {
            var (token, guid) = server.NewUser();
            var deepest = Path(token, "Clients/Europe/Paris");
            // Repeating the path reuses the existing layers and returns the same guid instead of
            // making duplicates.
            Assert.Equal(deepest, Path(token, "Clients/Europe/Paris"));
            Path(token, "Clients/Asia");
            var all = All(token, guid);
            // Clients/Asia reuses Clients and adds only Asia, so the flat list holds four names in
            // the order they were first made.
            Assert.Equal(new[] { "Clients", "Europe", "Paris", "Asia" }, all.Select(c => c.name));
            // GetByName takes the name, the owner account and the parent guid, and Europe is
            // looked up under Clients, which is all[0].
            Assert.True(server.Api.GetByName(token, "Europe", guid, all[0].guid, out var europe).Success);
            Assert.Equal(all[1].guid, europe.data.guid);
            Assert.True(europe.data.hasChildren);
            Assert.True(server.Api.GetByName(token, "Paris", guid, europe.data.guid, out var paris).Success);
            Assert.Equal(deepest, paris.data.guid);
            // R&D contains no slash, so it becomes one top-level category, and a null parent finds
            // it at the top with the ampersand intact.
            var rd = Path(token, "R&D");
            Assert.True(server.Api.GetByName(token, "R&D", guid, null, out var found).Success);
            Assert.Equal(rd, found.data.guid);
        }

        [Fact]
        public void Rename_move_toggle_and_order()
        {
            var api = server.Api;
            var (token, guid) = server.NewUser();
            var a = Create(token, "A");
            var b = Create(token, "B");
            var c = Create(token, "C", b);
            var d = Create(token, "D", c);
            Assert.True(api.UpdateCategoryName(token, a, "Alpha", out _).Success);
            // For B, the move targets leave out B itself and its descendants C and D, so only the
            // renamed Alpha remains.
            Assert.True(api.GetListForMove(token, guid, b, out var targets).Success);
            Assert.Equal(new[] { "Alpha" }, targets.data.Select(x => x.name));
            // Moving B under Alpha takes C and D along with it, so the top layer holds only Alpha.
            Assert.True(api.Categorymove(token, b, a, guid, out _).Success);
            Assert.Equal(new[] { "B" }, Layer(token, guid, a).Select(x => x.name));
            Assert.Equal(new[] { "Alpha" }, Layer(token, guid).Select(x => x.name));
            // Toggling A, C and D and then untoggling C leaves D and A toggled, and the toggled
            // list comes back in the order set next.
            Assert.True(api.ToggleCategories(token, new ToggleCategoriesVo { list = new List<string> { a, c, d }, setAsToggled = true }, out _).Success);
            Assert.True(api.ToggleCategories(token, new ToggleCategoriesVo { list = new List<string> { c }, setAsToggled = false }, out _).Success);
            Assert.True(api.SetOrderForToggledCategories(token, new SetOrderForToggledCategoriesVo { list = new List<string> { d, a } }, out _).Success);
            Assert.True(api.GetToggledList(token, out var toggled).Success);
            Assert.Equal(new[] { d, a }, toggled.data.Select(x => x.guid));
            Assert.All(toggled.data, x => Assert.True(x.isToggled));
            // Renaming B after the move shows the new name under Alpha, with the ampersand kept.
            Assert.True(api.UpdateCategoryName(token, b, "R&D", out _).Success);
            Assert.Equal(new[] { "R&D" }, Layer(token, guid, a).Select(x => x.name));
        }

        [Fact]
        public void Deleting_removes_the_category_and_its_layers_below()
        {
            var (token, guid) = server.NewUser();
            var keep = Create(token, "Keep");
            var gone = Create(token, "Gone");
            Create(token, "Below", gone);
            // Deleting Gone also removes Below, so only Keep remains, and a second delete of Gone
            // answers 404.
            Assert.True(server.Api.DeleteCategory(token, gone, out _).Success);
            Assert.Equal(new[] { keep }, All(token, guid).Select(c => c.guid));
            Assert.Equal(404, server.Api.DeleteCategory(token, gone, out _).RetCode);
        }

        [Fact]
        public void Another_account_can_read_but_not_change_the_categories()
        {
            var (owner, ownerGuid) = server.NewUser();
            var (other, _) = server.NewUser();
            var work = Create(owner, "Work");
            // The other account can read the owner's top layer but gets 404 on rename and 403 when
            // creating in the owner's name, while the owner gets 422 for an empty name.
            Assert.Single(Layer(other, ownerGuid));
            Assert.Equal(404, server.Api.UpdateCategoryName(other, work, "Mine", out _).RetCode);
            Assert.Equal(403, server.Api.CreateCategory(other, new CreateCategoryVo { name = "X", ownerAccountGuid = ownerGuid }, out _).RetCode);
            Assert.Equal(422, server.Api.UpdateCategoryName(owner, work, "", out _).RetCode);
            // GetByName finds only under the given parent; a category can't move under itself; an unknown contact isn't categorised.
            Assert.Equal(404, server.Api.GetByName(owner, "Work", ownerGuid, work, out _).RetCode);
            Assert.Equal(422, server.Api.Categorymove(owner, work, work, ownerGuid, out _).RetCode);
            var vo = new CategoriesMultiLayerVo { categoryGuids = new List<string> { work }, contactGuids = new List<string> { Guid.NewGuid().ToString() }, setBehavior = BehaviorType.ADD };
            Assert.Equal(404, server.Api.AddOrSetCategoriesMultiLayer(owner, vo, out _).RetCode);
        }

        // Another account shares one contact in a category and one uncategorised.
        [Fact]
        public void Shared_contact_counts_and_lists_are_what_the_store_holds()
        {
            var api = server.Api;
            var (owner, ownerGuid) = server.NewUser();
            var (viewer, viewerGuid) = server.NewUser();
            var work = Create(owner, "Work");
            var contacts = new List<string>();
            foreach (var first in new[] { "Amy", "Ben" })
            {
                var card = new ContactWithPreuploadImageData { names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = first } } };
                Assert.True(api.CreateContact(owner, card, out var created).Success);
                contacts.Add(created.data);
            }
            // Only Amy goes into Work, so Ben stays uncategorised before both are shared with the
            // viewer.
            var vo = new CategoriesMultiLayerVo { categoryGuids = new List<string> { work }, contactGuids = new List<string> { contacts[0] }, setBehavior = BehaviorType.ADD };
            Assert.True(api.AddOrSetCategoriesMultiLayer(owner, vo, out _).Success);
            Assert.True(api.ShareContactsToAccounts(owner, new ContactShareAccounts { contactGuids = contacts, accountGuids = new List<string> { viewerGuid }, shareBehavior = "ADD" }, out _).Success);

            // Counts come back as strings, and the one uncategorised shared contact is Ben.
            Assert.True(api.GetContactNumberSharedByAccountUncategory(viewer, ownerGuid, out var uncategorized).Success);
            Assert.Equal("1", uncategorized.data);
            Assert.True(api.GetContactNumberSharedByCategories(viewer, new GetContactNumberSharedByCategoriesVo { categoryGuids = new List<string> { work }, categoryOwnerGuid = ownerGuid }, out var counts).Success);
            // Each count item pairs a category guid with its number of shared contacts, here Work
            // with Amy alone.
            Assert.Equal((work, 1), (Assert.Single(counts.data).guid, counts.data[0].data));
            // Ten per page, sorted by full name ascending; with one uncategorised contact the page
            // holds only Ben.
            var page = new SharedContactsByAccountConfig.PageInfo { numberPerPage = 10, fieldOrderBy = "FULL_NAME", ascendingOrder = true };
            Assert.True(api.GetContactsSharedByAccountUncategory(viewer, new SharedContactsByAccountConfig { accountGuid = ownerGuid, pageInfo = page }, out var list).Success);
            Assert.Equal(contacts[1], Assert.Single(list.data).contactGuid);
            Assert.True(api.GetContactsSharedByCategory(viewer, new GetContactsSharedByCategoryVo { categoryGuid = work, categoryOwnerAccountGuid = ownerGuid }, out var inWork).Success);
            Assert.Equal(contacts[0], Assert.Single(inWork.data).contactGuid);
            // A category guid that the owner doesn't have answers 404.
            Assert.Equal(404, api.GetContactsSharedByCategory(viewer, new GetContactsSharedByCategoryVo { categoryGuid = Guid.NewGuid().ToString(), categoryOwnerAccountGuid = ownerGuid }, out _).RetCode);
        }
    }
}
