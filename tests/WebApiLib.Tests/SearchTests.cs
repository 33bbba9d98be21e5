/*
 * Tests the keyword and advanced contact searches against the shared in-process server. NewContact
 * builds contacts whose names, companies, titles and emails decide which searches match them, and
 * Search wraps the sorted keyword call and asserts its success. The expected order and paging
 * totals follow from those fields.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class SearchTests
    {
        private readonly ServerFixture server;

        public SearchTests(ServerFixture server)
        {
            this.server = server;
        }

        // A new contact of the account; returns its guid.
        private string NewContact(string token, string first, string company, string jobTitle = "Engineer", string email = null)
        {
            // The contact gets a WORK email only when one is given; otherwise emails stay null.
            var card = new ContactWithPreuploadImageData
            {
                names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = first, lastName = "Lin" } },
                jobinfos = new List<SyncContactData.Jobinfo> { new SyncContactData.Jobinfo { companyName = company, jobTitle = jobTitle } },
                emails = email == null ? null : new List<SyncContactData.Email> { new SyncContactData.Email { type = "WORK", value = email } }
            };
            Assert.True(server.Api.CreateContact(token, card, out var created).Success);
            return created.data;
        }

        private SearchPublicContactbyKeywordSortedResult Search(string token, string keyword, int page, int size, ContactsimpleinfoSortField field, SortDirection direction)
        {
            var ret = server.Api.SearchPublicContactbyKeywordSorted(token, keyword, page, size, field, direction, out var found);
            // The server's RetMsg becomes the assertion's failure message.
            Assert.True(ret.Success, ret.RetMsg);
            return found;
        }

        [Fact]
        public void The_keyword_finds_own_and_shared_contacts()
        {
            var (owner, _) = server.NewUser();
            var (viewer, viewerGuid) = server.NewUser();
            var mine = NewContact(viewer, "Amy", "Globex Taipei");
            var shared = NewContact(owner, "Ben", "globex");
            NewContact(viewer, "Abe", "Initech");
            Assert.True(server.Api.ShareContactsToAccounts(owner, new ContactShareAccounts { contactGuids = new List<string> { shared }, accountGuids = new List<string> { viewerGuid } }, out _).Success);
            // "GLOBEX" matches the own "Globex Taipei" and the shared "globex" regardless of case,
            // but not "Initech"; ascending by name gives Amy Lin, then Ben Lin.
            var found = Search(viewer, "GLOBEX", 0, 10, ContactsimpleinfoSortField.fullname, SortDirection.ASC);
            Assert.Equal(new[] { mine, shared }, found.data.Select(d => d.contactGuid));
            // Page, size, sort field and direction reach the server: names descending, the second page of two.
            found = Search(viewer, "", 1, 2, ContactsimpleinfoSortField.fullname, SortDirection.DESC);
            // The empty keyword matches all three contacts the viewer can see; descending they are
            // Ben, Amy, Abe, so page 1 of size 2 holds only "Abe Lin".
            Assert.Equal((3, 2, "Abe Lin"), (found.totalCount, found.totalPages, Assert.Single(found.data).fullname));
        }

        [Fact]
        public void The_keyword_search_refuses_a_negative_page()
        {
            var (token, _) = server.NewUser();
            // Page -1 is refused with 422.
            Assert.Equal(422, server.Api.SearchPublicContactbyKeywordSorted(token, "x", -1, 10, ContactsimpleinfoSortField.fullname, SortDirection.ASC, out _).RetCode);
        }

        [Fact]
        public void The_advanced_search_holds_every_condition_given()
        {
            var api = server.Api;
            var (token, _) = server.NewUser();
            var amy = NewContact(token, "Amy", "Acme", "Sales Manager", "amy@acme.example");
            var ben = NewContact(token, "Ben", "Acme", "Engineer");
            NewContact(token, "Cid", "Initech", "Sales Manager");
            // Both conditions must hold: Amy matches "acme" and "sales"; Ben fails the title and
            // Cid fails the company.
            Assert.True(api.SearchContact(token, new SearchContactVo { company = "acme", jobTitle = "sales" }, out var found).Success);
            Assert.Equal(amy, Assert.Single(found.data).contactGuid);
            // The email fragment matches regardless of case, and only Amy has an email.
            Assert.True(api.SearchContact(token, new SearchContactVo { email = "@ACME." }, out found).Success);
            Assert.Equal(amy, Assert.Single(found.data).contactGuid);

            // The guid returned for the new category is used as the filter below.
            Assert.True(api.CreatWithLayers(token, new CreateWithLayersVo { categoryPath = "Clients" }, out var clients).Success);
            Assert.True(api.AddOrSetCategoriesMultiLayer(token, new CategoriesMultiLayerVo { contactGuids = new List<string> { ben }, categoryGuids = new List<string> { clients.data }, setBehavior = BehaviorType.ADD }, out _).Success);
            // Company plus category leaves only Ben; with one per page that is a total of 1 on 1
            // page.
            Assert.True(api.SearchContact(token, new SearchContactVo { company = "Acme", categoryGuid = clients.data, numberPerPage = 1 }, out found).Success);
            Assert.Equal((ben, 1, 1), (Assert.Single(found.data).contactGuid, found.totalCount, found.totalPages));
            // A category guid that does not exist gives 404.
            Assert.Equal(404, api.SearchContact(token, new SearchContactVo { categoryGuid = Guid.NewGuid().ToString() }, out _).RetCode);
        }
    }
}
