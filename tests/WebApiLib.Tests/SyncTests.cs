/*
 * Drives the contact synchronisation calls end to end against the shared server. A session opens
 * with StartSync, contacts are created, read, updated or deleted, and SyncDone closes the session.
 * StartSync answers with a SYNCACTION for each contact, and the next StartSync passes back
 * contactLastRecTimeResult so that only later changes are reported. The helpers build request
 * bodies with times in one fixed millisecond format, and TwoDevices signs one account in on two
 * platforms so that a change made on one device shows up on the other.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class SyncTests
    {
        private readonly ServerFixture server;

        public SyncTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Writes local time as year, month, day, 24-hour time and milliseconds with no zone, the
        /// form sent for modify and receipt times. Iso gives the same moment with an offset, to
        /// check that the server also reads ISO 8601.
        /// </summary>
        private static string T(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss.fff");

        // The same time in ISO 8601 with an offset (+08:00).
        private static string Iso(DateTime time) => new DateTimeOffset(time).ToOffset(TimeSpan.FromHours(8)).ToString("o");

        // A new account signed in on two devices: (phone token, pc token, account guid).
        private (string phone, string pc, string guid) TwoDevices()
        {
            // A random hex local part gives each call a distinct account on the shared server.
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            // The admin creates the account, and created.data is used as the new account's guid.
            Assert.True(server.Api.Admin_CreateAccount(server.AdminToken(), new AccountData { email = email, name = "Sync", role = "USER" }, out var created).Success);
            // Signs in with the configured password for new accounts. Each call yields a separate
            // token for the platform given.
            string SignIn(LoginData.platform platform)
            {
                Assert.True(server.Api.Login(email, server.Settings["NewAccountPassword"], platform, out var login).Success);
                return login.data.token;
            }
            // Phone signs in as ANDROID and pc as WINDOWS, and both tokens belong to the same
            // account.
            return (SignIn(LoginData.platform.ANDROID), SignIn(LoginData.platform.WINDOWS), created.data);
        }

        /// <summary>
        /// Builds a new-contact body with the client-chosen guid, the display modify time in T
        /// form, one name with a fixed last name, and one category reference for each guid passed.
        /// With no categories the list is empty.
        /// </summary>
        private static SyncContactData Card(string guid, string firstName, DateTime modified, params string[] categories) => new SyncContactData
        {
            clientCreatedContactGuid = guid, displayModifyTime = T(modified),
            names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = firstName, lastName = "Lee" } },
            belongingCategories = categories.Select(g => new SyncContactData.BelongingCategory { guid = g }).ToList()
        };

        /// <summary>
        /// Builds an update that marks CONTENT as the changed component and carries the new first
        /// name.
        /// </summary>
        private static SyncUpdateContactData Rename(string guid, string firstName, DateTime modified) => new SyncUpdateContactData
        {
            contactGuid = guid, displayModifyTime = T(modified), updateComponents = new List<string> { "CONTENT" },
            names = new List<SyncUpdateContactData.Name> { new SyncUpdateContactData.Name { firstName = firstName, lastName = "Lee" } }
        };

        /// <summary>
        /// One entry of the client's change list for StartSync, giving the contact, what the client
        /// did to it and when.
        /// </summary>
        private static StartSyncData.ContactSyncInfoList Info(string guid, string action, DateTime modified) =>
            new StartSyncData.ContactSyncInfoList { contactGuid = guid, action = action, lastModifyTime = T(modified) };

        /// <summary>
        /// A fresh guid in the default hyphenated form, used for contact and category ids.
        /// </summary>
        private static string Guid1() => Guid.NewGuid().ToString();

        [Fact]
        public void First_sync_of_two_contacts_then_a_change_on_each_side_and_a_delete()
        {
            var api = server.Api;
            var (phone, pc, account) = TwoDevices();
            string a = Guid1(), b = Guid1();
            // All times derive from this base, so +1 and +2 minutes order the later edits after
            // the creation.
            var made = DateTime.Now.AddMinutes(-10);

            // A first sync announcing two client additions. The server holds neither, so it asks
            // for both to be uploaded in order and needs no further seek.
            var firstSync = new StartSyncData { accountGuid = account, isContactFirstSync = true, contactSyncInfoList = new List<StartSyncData.ContactSyncInfoList> { Info(a, "ADD", made), Info(b, "ADD", made) } };
            Assert.True(api.StartSync(phone, firstSync, out var first).Success);
            Assert.Equal(new[] { SYNCACTION.UPLOAD, SYNCACTION.UPLOAD }, first.data.contactcompareActionList.Select(x => x.updateAction));
            Assert.False(first.data.isNeedContactContinueSeek);
            Assert.NotNull(first.data.firstSyncTimeResult);
            // The created contact keeps the client guid and display time. Comparing through
            // DateTime.Parse lets the server return the time in another text format.
            Assert.True(api.CreateContact(phone, Card(a, "Ann", made), out var created).Success);
            Assert.Equal(a, created.data.guid);
            Assert.Equal(DateTime.Parse(T(made)), DateTime.Parse(created.data.modifyTime));
            Assert.True(api.CreateContact(phone, Card(b, "Bob", made), out _).Success);
            // SyncDone closes the session StartSync opened; a later test shows SyncDone with no
            // open session is 422.
            Assert.True(api.SyncDone(phone, out _).Success);

            // The pc renames a; the phone renames b.
            Assert.True(api.UpdateContact(pc, Rename(a, "Anna", made.AddMinutes(1)), out SyncUpdateContactDataResult _).Success);
            // The second sync passes the first receipt time, so only changes after it count. The
            // pc's rename of a comes down as DOWNLOAD, and the phone's own MODIFY of b is answered
            // with UPLOAD.
            var nextSync = new StartSyncData { contactLastRecTime = first.data.contactLastRecTimeResult, contactSyncInfoList = new List<StartSyncData.ContactSyncInfoList> { Info(b, "MODIFY", made.AddMinutes(2)) } };
            Assert.True(api.StartSync(phone, nextSync, out var second).Success);
            // Keyed by guid, so the check does not depend on the order in which the server lists
            // the actions.
            var actions = second.data.contactcompareActionList.ToDictionary(x => x.contactGuid, x => x.updateAction);
            Assert.Equal(new Dictionary<string, SYNCACTION> { [b] = SYNCACTION.UPLOAD, [a] = SYNCACTION.DOWNLOAD }, actions);
            // Reading a after the DOWNLOAD answer returns the pc's new name.
            Assert.True(api.GetContact(phone, a, out SyncContactGetDataResult got).Success);
            Assert.Equal("Anna", got.data.names[0].firstName);
            Assert.True(api.UpdateContact(phone, Rename(b, "Bobby", made.AddMinutes(2)), out SyncUpdateContactDataResult _).Success);
            Assert.True(api.SyncDone(phone, out _).Success);

            // The pc deletes b: the phone's next sync deletes it there too.
            Assert.True(api.DeleteContact(pc, b, account, out _).Success);
            // With a receipt time and no client changes, the only change is the pc's deletion of
            // b, answered as DELETE_LOCAL.
            Assert.True(api.StartSync(phone, new StartSyncData { contactLastRecTime = second.data.contactLastRecTimeResult }, out var third).Success);
            var deleted = Assert.Single(third.data.contactcompareActionList);
            Assert.Equal((b, SYNCACTION.DELETE_LOCAL), (deleted.contactGuid, deleted.updateAction));
            Assert.True(api.SyncDone(phone, out _).Success);
        }

        [Fact]
        public void CheckStatus_the_newer_side_wins_and_a_delete_on_the_server_deletes_on_the_client()
        {
            var api = server.Api;
            var (token, account) = server.NewUser("Sync");
            string kept = Guid1(), gone = Guid1();
            var made = DateTime.Now.AddMinutes(-10);
            Assert.True(api.CreateContact(token, Card(kept, "Kim", made), out _).Success);
            Assert.True(api.CreateContact(token, Card(gone, "Gil", made), out _).Success);
            // gone is created and then deleted, so the server knows it only as deleted.
            Assert.True(api.DeleteContact(token, gone, account, out _).Success);

            // Asks which action to take for one contact, given the client's action and modify
            // time. The account guid goes in accountID.
            SYNCACTION Check(string guid, ACTION action, DateTime modified)
            {
                Assert.True(api.CheckStatus(token, new ContactCheckVo { accountID = account, contactID = guid, actionType = action, modifyTime = T(modified) }, out var status).Success);
                return status.data;
            }
            // Measured against the stored time made: an older MODIFY gets DOWNLOAD, a newer one
            // UPLOAD and an equal one NONE. A newer DELETE gets DELETE_SERVER, a MODIFY of a
            // contact deleted on the server gets DELETE_LOCAL, and an ADD of an unknown guid gets
            // UPLOAD.
            Assert.Equal(SYNCACTION.DOWNLOAD, Check(kept, ACTION.MODIFY, made.AddMinutes(-1)));
            Assert.Equal(SYNCACTION.UPLOAD, Check(kept, ACTION.MODIFY, made.AddMinutes(1)));
            Assert.Equal(SYNCACTION.NONE, Check(kept, ACTION.MODIFY, made));
            Assert.Equal(SYNCACTION.DELETE_SERVER, Check(kept, ACTION.DELETE, made.AddMinutes(1)));
            Assert.Equal(SYNCACTION.DELETE_LOCAL, Check(gone, ACTION.MODIFY, made.AddMinutes(1)));
            Assert.Equal(SYNCACTION.UPLOAD, Check(Guid1(), ACTION.ADD, made));
        }

        [Fact]
        public void UpdateCheck_equal_sha1_means_no_update_and_a_changed_text_is_named()
        {
            var api = server.Api;
            var (phone, pc, account) = TwoDevices();
            var guid = Guid1();
            Assert.True(api.CreateContact(phone, Card(guid, "Sue", DateTime.Now.AddMinutes(-10)), out var created).Success);
            Assert.True(api.GetContact(phone, guid, out SyncContactGetDataResult got).Success);
            // The textSha1 from creation equals the contentSha1 a read returns, so the read's
            // hashes can seed an update check.
            Assert.Equal(created.data.textSha1, got.data.contentSha1);
            // Captures the hashes and modify time as the phone saw them. The same object is sent
            // again after the pc's change.
            var check = new ContactUpdateCheck
            {
                accountGuid = account, contactGuid = guid, contentSHA1 = got.data.contentSha1, categorySHA1 = got.data.categorySha1, lastModifyTime = got.data.modifyTime
            };

            // Unchanged hashes give status NONE with no components listed.
            Assert.True(api.UpdateCheck(phone, check, out var same).Success);
            Assert.Equal("NONE", same.data.contactStatus);
            Assert.Empty(same.data.updateComponents);

            // The pc's rename makes the phone's hashes stale, so the same check now reports
            // DOWNLOAD and names CONTENT as the changed part.
            Assert.True(api.UpdateContact(pc, Rename(guid, "Susan", DateTime.Now), out SyncUpdateContactDataResult _).Success);
            Assert.True(api.UpdateCheck(phone, check, out var changed).Success);
            Assert.Equal("DOWNLOAD", changed.data.contactStatus);
            Assert.Equal(new[] { "CONTENT" }, changed.data.updateComponents);
        }

        [Fact]
        public void CreateCategory_then_a_contact_in_it_reads_it_back()
        {
            var api = server.Api;
            var (token, _) = server.NewUser("Sync");
            var category = new SyncCategoryData { guid = Guid1(), name = "Clients", categoryType = "NORMAL" };
            Assert.True(api.CreateCategory(token, category, out var made).Success);
            // The client-chosen category guid comes back unchanged, together with the name and
            // type.
            Assert.Equal((category.guid, "Clients", "NORMAL"), (made.Data.guid, made.Data.name, made.Data.categoryType));

            var guid = Guid1();
            // Card's trailing argument places the contact in the new category. Create lists the
            // category guid, and the read resolves it to the category name.
            Assert.True(api.CreateContact(token, Card(guid, "Cat", DateTime.Now, category.guid), out var created).Success);
            Assert.Equal(new[] { category.guid }, created.data.categoryGuids);
            Assert.True(api.GetContact(token, guid, out SyncContactGetDataResult got).Success);
            Assert.Equal("Clients", Assert.Single(got.data.belongCategories).name);
            // The category hash from create matches the one from the read.
            Assert.Equal(created.data.categorySha1, got.data.categorySha1);
        }

        [Fact]
        public void CreateContact_refuses_a_guid_in_use_and_an_unknown_category()
        {
            var api = server.Api;
            var (token, _) = server.NewUser("Sync");
            var guid = Guid1();
            Assert.True(api.CreateContact(token, Card(guid, "Dup", DateTime.Now), out _).Success);
            // A second create with the same guid is 422, and a create naming a category that does
            // not exist is 404.
            Assert.Equal(422, api.CreateContact(token, Card(guid, "Dup", DateTime.Now), out _).RetCode);
            Assert.Equal(404, api.CreateContact(token, Card(Guid1(), "Lost", DateTime.Now, Guid1()), out _).RetCode);
            // No sync was started; another account's contact is not found.
            Assert.Equal(422, api.SyncDone(token, out _).RetCode);
            // A different account cannot read this contact and gets 404.
            var (other, _) = server.NewUser("Other");
            Assert.Equal(404, api.GetContact(other, guid, out SyncContactGetDataResult _).RetCode);
        }

        [Fact]
        public void CreateContactForAccount_comes_down_in_the_receivers_next_sync()
        {
            var api = server.Api;
            var (receiver, receiverGuid) = server.NewUser("Boss");
            var (sender, senderGuid) = server.NewUser("Secretary");
            // The receiver finishes a first sync so that there is a receipt time to compare
            // against.
            Assert.True(api.StartSync(receiver, new StartSyncData { isContactFirstSync = true }, out var first).Success);
            Assert.True(api.SyncDone(receiver, out _).Success);

            // With a null guid the server picks the id, and given.data is the guid it assigned.
            Assert.True(api.CreateContactForAccount(sender, receiverGuid, Card(null, "Given", DateTime.Now), out var given).Success);
            Assert.True(api.StartSync(receiver, new StartSyncData { contactLastRecTime = first.data.contactLastRecTimeResult }, out var next).Success);
            var download = Assert.Single(next.data.contactcompareActionList);
            // The contact made by the other account is the only change in the receiver's next
            // sync, answered as DOWNLOAD.
            Assert.Equal((given.data, SYNCACTION.DOWNLOAD), (download.contactGuid, download.updateAction));
            Assert.True(api.GetContact(receiver, given.data, out SyncContactGetDataResult got).Success);
            // The contact is owned by the receiver and records the sender as its creator.
            Assert.Equal((receiverGuid, senderGuid), (got.data.ownerGuid, got.data.creatorGuid));

            // An unknown receiver guid is 404.
            Assert.Equal(404, api.CreateContactForAccount(sender, Guid1(), Card(null, "Nobody", DateTime.Now), out _).RetCode);
        }

        [Fact]
        public void SyncCintactIsExit_until_the_contact_is_deleted()
        {
            var api = server.Api;
            var (token, account) = server.NewUser("Sync");
            var guid = Guid1();
            Assert.True(api.CreateContact(token, Card(guid, "Eve", DateTime.Now), out _).Success);
            // The answer is the text "true" or "false", and it turns to "false" once the contact
            // is deleted.
            Assert.True(api.SyncCintactIsExit(token, guid, account, out var before).Success);
            Assert.Equal("true", before.data);
            Assert.True(api.DeleteContact(token, guid, account, out _).Success);
            Assert.True(api.SyncCintactIsExit(token, guid, account, out var after).Success);
            Assert.Equal("false", after.data);
        }

        [Fact]
        public void IsNeedFullSync_once_every_contact_was_deleted_after_the_last_receipt()
        {
            var api = server.Api;
            var (token, account) = server.NewUser("Sync");
            var guid = Guid1();
            // A receipt time one minute before creation, so the contact changes after it.
            var received = T(DateTime.Now.AddMinutes(-1));
            Assert.True(api.CreateContact(token, Card(guid, "Fay", DateTime.Now), out _).Success);
            // While a contact is live, no full sync is needed.
            Assert.True(api.IsNeedFullSync(token, received, out var alive).Success);
            Assert.Equal("false", alive.data);

            Assert.True(api.DeleteContact(token, guid, account, out _).Success);
            // Once every contact of the account has been deleted after the receipt time, a full
            // sync is needed. The ISO form with offset gives the same answer, while a receipt time
            // later than the deletion gives false.
            Assert.True(api.IsNeedFullSync(token, received, out var emptied).Success);
            Assert.Equal("true", emptied.data);
            Assert.True(api.IsNeedFullSync(token, Iso(DateTime.Now.AddMinutes(-1)), out var emptiedIso).Success);
            Assert.Equal("true", emptiedIso.data);
            Assert.True(api.IsNeedFullSync(token, T(DateTime.Now.AddMinutes(1)), out var known).Success);
            Assert.Equal("false", known.data);
        }

        [Fact]
        public void IsNeedRestore_when_the_database_was_built_after_the_time_given()
        {
            var api = server.Api;
            var (token, _) = server.NewUser("Sync");
            // The database was built after a time one day back, so a restore is needed, but not
            // for a time one day ahead. An ISO time with offset reads the same way, and text that
            // is not a time is 422.
            Assert.True(api.IsNeedRestore(token, T(DateTime.Now.AddDays(-1)), out var older).Success);
            Assert.Equal("true", older.data);
            Assert.True(api.IsNeedRestore(token, T(DateTime.Now.AddDays(1)), out var newer).Success);
            Assert.Equal("false", newer.data);
            Assert.True(api.IsNeedRestore(token, Iso(DateTime.Now.AddDays(-1)), out var olderIso).Success);
            Assert.Equal("true", olderIso.data);
            Assert.Equal(422, api.IsNeedRestore(token, "never", out _).RetCode);
        }
    }
}
