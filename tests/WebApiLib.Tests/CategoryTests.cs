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
    }
}
