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

        private string Create(string token, string name, string parent = null)
        {
            var ret = server.Api.CreateCategory(token, new CreateCategoryVo { name = name, parentCategoryGuid = parent }, out var created);
            Assert.True(ret.Success, ret.RetMsg);
            return created.data;
        }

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
            Assert.Equal(new[] { "Work", "Home" }, top.Select(c => c.name));
            Assert.True(top[0].hasChildren);
            Assert.False(top[1].hasChildren);
            var second = Layer(token, guid, work);
            Assert.Equal(clients, Assert.Single(second).guid);
            Assert.Equal(work, second[0].parentCategoryGuid);
        }

        [Fact]
        public void A_category_needs_a_name_and_a_known_parent()
        {
            var (token, _) = server.NewUser();
            Assert.Equal(422, server.Api.CreateCategory(token, new CreateCategoryVo { name = " " }, out _).RetCode);
            Assert.Equal(404, server.Api.CreateCategory(token, new CreateCategoryVo { name = "A", parentCategoryGuid = Guid.NewGuid().ToString() }, out _).RetCode);
        }
        private List<GetOneLayerListResult.Datum> All(string token, string account)
        {
            Assert.True(server.Api.GetAllByAccount(token, account, out var all).Success);
            return all.data;
        }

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
            Assert.Equal(deepest, Path(token, "Clients/Europe/Paris"));
            Path(token, "Clients/Asia");
            var all = All(token, guid);
            Assert.Equal(new[] { "Clients", "Europe", "Paris", "Asia" }, all.Select(c => c.name));
            Assert.True(server.Api.GetByName(token, "Europe", guid, all[0].guid, out var europe).Success);
            Assert.Equal(all[1].guid, europe.data.guid);
            Assert.True(europe.data.hasChildren);
            Assert.True(server.Api.GetByName(token, "Paris", guid, europe.data.guid, out var paris).Success);
            Assert.Equal(deepest, paris.data.guid);
        }

        [Fact]
        public void GetByName_finds_only_under_the_given_parent()
        {
            var (token, guid) = server.NewUser();
            var work = Create(token, "Work");
            Create(token, "Home");
            Create(token, "Friends", work);
            Assert.Equal(404, server.Api.GetByName(token, "Friends", guid, "", out _).RetCode);
            Assert.Equal(404, server.Api.GetByName(token, "Work", guid, work, out _).RetCode);
            Assert.True(server.Api.GetByName(token, "Work", guid, "", out var found).Success);
            Assert.Equal(work, found.data.guid);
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
            Assert.True(api.GetListForMove(token, guid, b, out var targets).Success);
            Assert.Equal(new[] { "Alpha" }, targets.data.Select(x => x.name));
            Assert.True(api.Categorymove(token, b, a, guid, out _).Success);
            Assert.Equal(new[] { "B" }, Layer(token, guid, a).Select(x => x.name));
            Assert.Equal(new[] { "Alpha" }, Layer(token, guid).Select(x => x.name));
            Assert.True(api.ToggleCategories(token, new ToggleCategoriesVo { list = new List<string> { a, c, d }, setAsToggled = true }, out _).Success);
            Assert.True(api.ToggleCategories(token, new ToggleCategoriesVo { list = new List<string> { c }, setAsToggled = false }, out _).Success);
            Assert.True(api.SetOrderForToggledCategories(token, new SetOrderForToggledCategoriesVo { list = new List<string> { d, a } }, out _).Success);
            Assert.True(api.GetToggledList(token, out var toggled).Success);
            Assert.Equal(new[] { d, a }, toggled.data.Select(x => x.guid));
            Assert.All(toggled.data, x => Assert.True(x.isToggled));
        }

        [Fact]
        public void A_category_cannot_move_under_its_own_descendant()
        {
            var (token, guid) = server.NewUser();
            var top = Create(token, "Top");
            var child = Create(token, "Child", top);
            var grandchild = Create(token, "Grandchild", child);
            Assert.Equal(422, server.Api.Categorymove(token, top, grandchild, guid, out _).RetCode);
            Assert.Equal(422, server.Api.Categorymove(token, top, top, guid, out _).RetCode);
            Assert.Equal(new[] { top }, Layer(token, guid).Select(x => x.guid));
        }

        [Fact]
        public void Deleting_removes_the_category_and_its_layers_below()
        {
            var (token, guid) = server.NewUser();
            var keep = Create(token, "Keep");
            var gone = Create(token, "Gone");
            Create(token, "Below", gone);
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
            Assert.Single(Layer(other, ownerGuid));
            Assert.Equal(404, server.Api.UpdateCategoryName(other, work, "Mine", out _).RetCode);
            Assert.Equal(403, server.Api.CreateCategory(other, new CreateCategoryVo { name = "X", ownerAccountGuid = ownerGuid }, out _).RetCode);
            Assert.Equal(422, server.Api.UpdateCategoryName(owner, work, "", out _).RetCode);
        }

        [Fact]
        public void Categorising_an_unknown_contact_is_refused()
        {
            var (token, _) = server.NewUser();
            var work = Create(token, "Work");
            var vo = new CategoriesMultiLayerVo { categoryGuids = new List<string> { work }, contactGuids = new List<string> { Guid.NewGuid().ToString() }, setBehavior = BehaviorType.ADD };
            Assert.Equal(404, server.Api.AddOrSetCategoriesMultiLayer(token, vo, out _).RetCode);
        }

        // No contact can be created here yet (the contact paths come with their own issues): a fresh account is shared nothing.
        [Fact]
        public void Shared_contact_counts_and_lists_are_what_the_store_holds()
        {
            var api = server.Api;
            var (owner, ownerGuid) = server.NewUser();
            var (viewer, _) = server.NewUser();
            var work = Create(owner, "Work");
            Assert.True(api.GetContactNumberSharedByAccountUncategory(viewer, ownerGuid, out var uncategorized).Success);
            Assert.Equal("0", uncategorized.data);
            Assert.True(api.GetContactNumberSharedByCategories(viewer, new GetContactNumberSharedByCategoriesVo { categoryGuids = new List<string> { work }, categoryOwnerGuid = ownerGuid }, out var counts).Success);
            Assert.Equal(work, Assert.Single(counts.data).guid);
            Assert.Equal(0, counts.data[0].data);
            var page = new SharedContactsByAccountConfig.PageInfo { numberPerPage = 10, fieldOrderBy = "FULL_NAME", ascendingOrder = true };
            Assert.True(api.GetContactsSharedByAccountUncategory(viewer, new SharedContactsByAccountConfig { accountGuid = ownerGuid, pageInfo = page }, out var list).Success);
            Assert.Equal(0, list.totalCount);
            Assert.Empty(list.data);
            Assert.True(api.GetContactsSharedByCategory(viewer, new GetContactsSharedByCategoryVo { categoryGuid = work, categoryOwnerAccountGuid = ownerGuid }, out var inWork).Success);
            Assert.Equal(0, inWork.totalCount);
            Assert.Equal(404, api.GetContactsSharedByCategory(viewer, new GetContactsSharedByCategoryVo { categoryGuid = Guid.NewGuid().ToString(), categoryOwnerAccountGuid = ownerGuid }, out _).RetCode);
        }
    }
}
