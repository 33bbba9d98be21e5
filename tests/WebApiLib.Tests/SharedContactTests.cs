/*
 * Tests sharing, downloading and handing over contacts between accounts on the shared in-process
 * server. Helpers create contacts, share with ADD, wrap a guid in a list, and create a user under
 * a given boss. Each test builds its owners and receivers fresh and then checks what each side
 * sees: counts, lists, download state, categories and ownership. Calls by an account without
 * access are checked for their 403 or 404 codes.
 */
using Newtonsoft.Json.Linq;

namespace WebApiLib.Tests
{
    [Collection("server")]
    public class SharedContactTests
    {
        private readonly ServerFixture server;

        public SharedContactTests(ServerFixture server)
        {
            this.server = server;
        }

        // A new contact of the account; returns its guid.
        private string NewContact(string token, string first, string company = "Acme")
        {
            var card = new ContactWithPreuploadImageData
            {
                names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = first, lastName = "Lin" } },
                jobinfos = new List<SyncContactData.Jobinfo> { new SyncContactData.Jobinfo { companyName = company } }
            };
            Assert.True(server.Api.CreateContact(token, card, out var created).Success);
            return created.data;
        }

        /// <summary>
        /// Always uses the "ADD" behavior and returns the whole result, so callers can check
        /// Success or RetCode.
        /// </summary>
        private WebApiResult Share(string token, string contact, params string[] accounts) =>
            server.Api.ShareContactsToAccounts(token, new ContactShareAccounts { contactGuids = new List<string> { contact }, accountGuids = accounts.ToList(), shareBehavior = "ADD" }, out _);

        /// <summary>
        /// Builds the one-element lists that the request objects need.
        /// </summary>
        private static List<string> One(string guid) => new List<string> { guid };

        // A new user whose boss is the given account; returns its token and guid.
        private (string token, string guid) NewSubordinate(string boss)
        {
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            Assert.True(server.Api.Admin_CreateAccount(server.AdminToken(), new AccountData { email = email, name = "Sub", role = "USER", boss = boss }, out var created).Success);
            Assert.True(server.Api.Login(email, server.Settings["NewAccountPassword"], LoginData.platform.WINDOWS, out var login).Success);
            return (login.data.token, created.data);
        }

        [Fact]
        public void A_shared_contact_is_counted_and_listed_by_the_account_it_is_shared_with()
        {
            var api = server.Api;
            var (owner, ownerGuid) = server.NewUser("Owner");
            var (viewer, viewerGuid) = server.NewUser("Viewer");
            var amy = NewContact(owner, "Amy");
            NewContact(owner, "Ben");
            // Only Amy is shared, so the returned count is "1" while Ben stays private.
            Assert.True(api.ShareContactsToAccounts(owner, new ContactShareAccounts { contactGuids = One(amy), accountGuids = One(viewerGuid), shareBehavior = "ADD" }, out var shared).Success);
            Assert.Equal("1", shared.data);

            Assert.True(api.GetAccountsShareToMe(viewer, out var sharers).Success);
            var sharer = Assert.Single(sharers.data);
            // The viewer sees one sharer, with its guid, name and one shared contact.
            Assert.Equal((ownerGuid, "Owner", 1), (sharer.accountGuid, sharer.accountName, sharer.sharedContactCount));
            Assert.True(api.GetContactNumberSharedByAll(viewer, out var all).Success);
            Assert.Equal("1", all.data);
            // SharedContactData reads the number as a bool (true: some); the number itself is in the raw answer.
            var ret = api.GetContactNumberSharedByAccounts(viewer, One(ownerGuid), out var byAccount);
            // The single entry for the owner reads true.
            Assert.True(Assert.Single(byAccount.data).data);
            Assert.Equal(1, (int)JObject.Parse(ret.RowData)["data"][0]["data"]);
            // First page of ten sorted by full name ascending.
            var config = new SharedContactsByAccountConfig { accountGuid = ownerGuid, pageInfo = new SharedContactsByAccountConfig.PageInfo { numberPerPage = 10, fieldOrderBy = "FULL_NAME", ascendingOrder = true } };
            Assert.True(api.GetSharedContactsOfAccount(viewer, config, out var list).Success);
            var row = Assert.Single(list.data);
            // The row shows the full name built from first and last name, and it is not yet
            // downloaded.
            Assert.Equal((amy, "Amy Lin", false), (row.contactGuid, row.fullname, row.isdownloadedtoprivate));
        }

        [Fact]
        public void A_download_copies_the_contact_with_its_categories_and_marks_it_downloaded()
        {
            var api = server.Api;
            var (owner, _) = server.NewUser();
            var (viewer, viewerGuid) = server.NewUser();
            var amy = NewContact(owner, "Amy");
            // The path creates two layers; the returned guid is the one the assertions later find
            // as "VIP".
            Assert.True(api.CreatWithLayers(owner, new CreateWithLayersVo { categoryPath = "Clients/VIP" }, out var vip).Success);
            Assert.True(api.AddOrSetCategoriesMultiLayer(owner, new CategoriesMultiLayerVo { contactGuids = One(amy), categoryGuids = One(vip.data), setBehavior = BehaviorType.ADD }, out _).Success);
            Assert.True(Share(owner, amy, viewerGuid).Success);
            Assert.True(api.GetDownloadStatusOfSharedContacts(viewer, One(amy), out var before).Success);
            // Before download the status is false.
            Assert.False(Assert.Single(before.data).data);

            // copies.data is the guid of the viewer's new copy, read back below.
            Assert.True(api.DownloadSharedContactsWithTheirCategories(viewer, One(amy), out var copies).Success);
            Assert.True(api.GetDownloadStatusOfSharedContacts(viewer, One(amy), out var after).Success);
            Assert.True(after.data.Single(d => d.guid == amy).data);
            Assert.True(api.GetContact(viewer, copies.data, out PrivateContactData copy).Success);
            // The copy belongs to the viewer, not to the owner.
            Assert.Equal(("Amy", viewerGuid), (copy.data.names[0].firstName, copy.data.ownerGuid));
            Assert.Equal("VIP", Assert.Single(copy.data.belongCategories).name);
            Assert.True(api.GetAllByAccount(viewer, viewerGuid, out var categories).Success);
            // The copy's category path is rebuilt among the viewer's own categories.
            Assert.Equal(new[] { "Clients", "VIP" }, categories.data.Select(c => c.name));
        }

        [Fact]
        public void The_owner_reads_which_accounts_a_contact_is_shared_with()
        {
            var api = server.Api;
            var (owner, ownerGuid) = server.NewUser();
            var (_, a) = server.NewUser();
            var (_, b) = server.NewUser();
            var amy = NewContact(owner, "Amy");
            Assert.True(Share(owner, amy, a, b).Success);
            // "SET" replaces the list, so after it only b is shared.
            Assert.True(api.ShareContactsToAccounts(owner, new ContactShareAccounts { contactGuids = One(amy), accountGuids = One(b), shareBehavior = "SET" }, out _).Success);
            Assert.True(api.GetSharedStatusOfAllAccountsForPrivateContact(owner, amy, out var status).Success);
            var byGuid = status.data.ToDictionary(d => d.accountGuid);
            // a was dropped by SET, so it shows not shared and a count of 0.
            Assert.Equal((false, 0), (byGuid[a].beShared, byGuid[a].sharedContactCount));
            Assert.Equal((true, 1), (byGuid[b].beShared, byGuid[b].sharedContactCount));
            // The owner's own entry is marked as owner.
            Assert.True(byGuid[ownerGuid].beOwner);
            Assert.True(api.GetContact(owner, amy, out PrivateContactData read).Success);
            // The contact's own record also lists b alone.
            Assert.Equal(b, Assert.Single(read.data.beSharedAccounts).guid);
        }

        [Fact]
        public void A_new_owner_takes_the_contact_without_the_old_owners_categories()
        {
            var api = server.Api;
            var (owner, _) = server.NewUser();
            var (heir, heirGuid) = server.NewUser("Heir");
            var amy = NewContact(owner, "Amy");
            Assert.True(api.CreatWithLayers(owner, new CreateWithLayersVo { categoryPath = "Clients" }, out var clients).Success);
            Assert.True(api.AddOrSetCategoriesMultiLayer(owner, new CategoriesMultiLayerVo { contactGuids = One(amy), categoryGuids = One(clients.data), setBehavior = BehaviorType.ADD }, out _).Success);
            Assert.True(api.SetContactsOwner(owner, new SetOwnerofContacts { contactGuids = One(amy), newOwnerAccountGuid = heirGuid }, out var set).Success);
            // The per-contact result carries the new owner's guid.
            Assert.Equal(heirGuid, Assert.Single(set.data).data);
            // The old owner loses access and gets 404.
            Assert.Equal(404, api.GetContact(owner, amy, out PrivateContactData _).RetCode);
            Assert.True(api.GetContact(heir, amy, out PrivateContactData read).Success);
            // The contact now shows the heir as owner and has none of the old owner's categories.
            Assert.Equal(("Heir", 0), (read.data.ownerName, read.data.belongCategories.Count));
        }

        [Fact]
        public void Subordinates_are_counted_through_their_boss()
        {
            var api = server.Api;
            var (boss, bossGuid) = server.NewUser("Boss");
            var (sub, subGuid) = NewSubordinate(bossGuid);
            var (peer, _) = server.NewUser("Peer");
            Assert.True(Share(sub, NewContact(sub, "Amy"), bossGuid).Success);
            Assert.True(Share(sub, NewContact(sub, "Ben"), bossGuid).Success);
            Assert.True(Share(peer, NewContact(peer, "Cid"), bossGuid).Success);
            Assert.True(api.GetContactNumberSharedByAllSubordinates(boss, out var subordinates).Success);
            Assert.True(api.GetContactNumberSharedByAll(boss, out var all).Success);
            // Only the subordinate's two shares count as subordinates; the peer's share brings the
            // total to 3.
            Assert.Equal(("2", "3"), (subordinates.data, all.data));
            Assert.True(api.GetAccountsShareToMe(boss, out var sharers).Success);
            // The sharer entry of the subordinate is marked beSubordinate.
            Assert.True(sharers.data.Single(s => s.accountGuid == subGuid).beSubordinate);
        }

        [Fact]
        public void Only_the_owner_shares_or_gives_away_a_contact()
        {
            var api = server.Api;
            var (owner, _) = server.NewUser();
            var (other, otherGuid) = server.NewUser();
            var amy = NewContact(owner, "Amy");
            // A non-owner sharing the contact gets 403.
            Assert.Equal(403, Share(other, amy, otherGuid).RetCode);
            Assert.Equal(403, api.SetContactsOwner(other, new SetOwnerofContacts { contactGuids = One(amy), newOwnerAccountGuid = otherGuid }, out _).RetCode);
            // A contact that does not exist gives 404, and so does an unknown account at the next
            // step.
            Assert.Equal(404, Share(owner, Guid.NewGuid().ToString(), otherGuid).RetCode);
            Assert.Equal(404, Share(owner, amy, Guid.NewGuid().ToString()).RetCode);
            // Status and download calls from an account the contact was not shared with give 404.
            Assert.Equal(404, api.GetSharedStatusOfAllAccountsForPrivateContact(other, amy, out _).RetCode);
            Assert.Equal(404, api.GetDownloadStatusOfSharedContacts(other, One(amy), out _).RetCode);
            Assert.Equal(404, api.DownloadSharedContactsWithTheirCategories(other, One(amy), out _).RetCode);
            Assert.True(api.GetAccountsShareToMe(other, out var sharers).Success);
            // Nothing was shared with the other account, so its sharer list is empty.
            Assert.Empty(sharers.data);
        }
    }
}
