/*
 * Tests the contact endpoints with fresh accounts from the shared server fixture. Helpers write
 * image bytes to temporary files, build a contact card with a fixed last name, job and phone, and
 * create contacts or categories, returning their guids. Each test therefore reads as a sequence of
 * API calls and expected answers. The tests cover creation with attached or pre-uploaded images,
 * update and delete, favourites and the corrected flag, and categorising with ADD and SET. They
 * also cover removal from categories, export records, paging by guid list, and the 404, 403 and
 * 422 answers for other accounts and bad input.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class ContactTests
    {
        private readonly ServerFixture server;

        public ContactTests(ServerFixture server)
        {
            this.server = server;
        }

        // A file of the given bytes, as a caller's scanned image.
        private static string ImageFile(params byte[] bytes)
        {
            // A new guid on each call gives each image its own file name in the temp directory, so
            // repeated calls never overwrite one another.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Serves both card types: ContactWithImageData is sent together with image files, and
        /// ContactWithPreuploadImageData refers to an uploaded image by guid. The fixed last name
        /// Lin is why full names read back as the first name plus Lin, such as Dan Lin.
        /// </summary>
        private static T Card<T>(string first, string company) where T : ContactWithImageData, new() => new T
        {
            names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = first, lastName = "Lin" } },
            jobinfos = new List<SyncContactData.Jobinfo> { new SyncContactData.Jobinfo { companyName = company, jobTitle = "Engineer" } },
            phones = new List<SyncContactData.Phone> { new SyncContactData.Phone { type = "WORK", value = "02-1234" } }
        };

        // A new contact of the account, without images; returns its guid.
        private string NewContact(string token, string first = "Amy", string company = "Acme")
        {
            Assert.True(server.Api.CreateContact(token, Card<ContactWithPreuploadImageData>(first, company), out var created).Success);
            return created.data;
        }

        [Fact]
        public void A_contact_with_images_is_created_and_read_back()
        {
            var (token, guid) = server.NewUser("Owner");
            var api = server.Api;
            var front = new byte[] { 0xFF, 0xD8, 0x00, 0x2D, 0x2D, 0x0D, 0x0A, 0x80 };
            // The three files follow the card, and the checks below read the first back as FRONT
            // and the third as LOGO.
            var ret = api.CreateContact(token, Card<ContactWithImageData>("Amy", "Acme"), ImageFile(front), ImageFile(1, 2), ImageFile(3), out var created);
            Assert.True(ret.Success, ret.RetMsg);

            Assert.True(api.GetContact(token, created.data, out PrivateContactData read).Success);
            Assert.Equal("Amy", read.data.names[0].firstName);
            Assert.Equal("Acme", read.data.jobinfos[0].companyName);
            Assert.Equal("02-1234", read.data.phones[0].value);
            Assert.Equal(guid, read.data.ownerGuid);
            // A new contact starts out uncorrected, which is also why GetUncorrectedNumber counts
            // both new contacts in Favourite_and_correct.
            Assert.False(read.data.beCorrected);
            // Sorting the types makes the check independent of the order in which the server lists
            // the images.
            Assert.Equal(new[] { "FRONT", "LOGO", "REAR" }, read.data.images.Select(i => i.type).OrderBy(t => t));
            Assert.True(api.GetContactImage(token, created.data, "FRONT", out var image).Success);
            // Image content comes back base64-encoded and must match the written bytes exactly.
            Assert.Equal(front, Convert.FromBase64String(image.data));
            Assert.True(api.GetContactImage(token, created.data, "LOGO", out image).Success);
            Assert.Equal(new byte[] { 3 }, Convert.FromBase64String(image.data));
        }

        [Fact]
        public void An_uploaded_image_goes_to_the_contact_created_with_its_guid_once()
        {
            var (token, _) = server.NewUser();
            var api = server.Api;
            Assert.True(api.UploadImage(token, ImageFile(9, 8, 7), out var uploaded).Success);
            var card = Card<ContactWithPreuploadImageData>("Ben", "Bolt");
            // Only the rear image guid is set, so the contact has a REAR image but no FRONT image.
            card.rearImageFileGuid = uploaded.data;
            Assert.True(api.CreateContact(token, card, out var created).Success);

            Assert.True(api.GetContactImage(token, created.data, "REAR", out var image).Success);
            Assert.Equal(new byte[] { 9, 8, 7 }, Convert.FromBase64String(image.data));
            Assert.Equal(404, api.GetContactImage(token, created.data, "FRONT", out _).RetCode);
            // Creating again with the same upload guid is expected to fail with 404, since the
            // first contact already took that upload.
            Assert.Equal(404, api.CreateContact(token, card, out _).RetCode);
        }

        [Fact]
        public void An_update_replaces_the_fields_and_a_delete_hides_the_contact()
        {
            var (token, _) = server.NewUser();
            var api = server.Api;
            var contact = NewContact(token);
            var update = new SyncUpdateContactData
            {
                contactGuid = contact, note = "met at the fair",
                names = new List<SyncUpdateContactData.Name> { new SyncUpdateContactData.Name { firstName = "Amanda", lastName = "Lin" } }
            };
            // The update sends only a new name list and a note, and the read-back expects the
            // single name Amanda in place of Amy.
            Assert.True(api.UpdateContact(token, update, out GlobalData _).Success);
            Assert.True(api.GetContact(token, contact, out PrivateContactData read).Success);
            Assert.Equal("Amanda", read.data.names.Single().firstName);
            Assert.Equal("met at the fair", read.data.note);

            // Each guid gets its own result in request order, true for the real contact and false
            // for the unknown one, while the call as a whole still succeeds.
            Assert.True(api.DeleteContact(token, new DeleteContactData { contactGuids = new List<string> { contact, "unknown" } }, out var deleted).Success);
            Assert.Equal(new[] { true, false }, deleted.data.Select(d => d.data));
            Assert.Equal(404, api.GetContact(token, contact, out PrivateContactData _).RetCode);
        }

        [Fact]
        public void Favourite_and_correct()
        {
            var (token, guid) = server.NewUser();
            var api = server.Api;
            var first = NewContact(token, "Cleo");
            var second = NewContact(token, "Dan");
            Assert.True(api.ToggleFavoriteContacts(token, new ContactSetFavoriteData { contactGuids = new List<string> { first }, beFavorite = true }, out _).Success);
            Assert.True(api.GetContact(token, first, out PrivateContactData read).Success);
            Assert.True(read.data.beFavorite);

            Assert.True(api.GetUncorrectedNumber(token, guid, out var number).Success);
            // Both new contacts are uncorrected, so the count is "2"; marking the first one
            // corrected leaves only Dan in the list and the count at "1".
            Assert.Equal("2", number.data);
            Assert.True(api.SetListAsCorrected(token, new List<string> { first }, out _).Success);
            Assert.True(api.GetUncorrectedContactList(token, new ContactGetByAccountData(), out var list).Success);
            Assert.Equal(new[] { second }, list.data.Select(d => d.contactGuid));
            Assert.Equal("Dan Lin", list.data[0].fullname);
            Assert.True(api.GetUncorrectedNumber(token, guid, out number).Success);
            Assert.Equal("1", number.data);
        }

        private string NewCategory(string token, string name)
        {
            Assert.True(server.Api.CreateCategory(token, new CreateCategoryVo { name = name }, out var created).Success);
            return created.data;
        }

        /// <summary>
        /// Lists the full names in a category, sorted ascending. The test expects perPage 0 to
        /// return the whole list, and pageIndex counts from zero.
        /// </summary>
        private List<string> InCategory(string token, string category, int perPage = 0, int index = 0)
        {
            var query = new ContactGetByCategoryData
            {
                categoryGuid = category,
                pageInfo = new GetContactsSharedByCategoryVo.PageInfo { fieldOrderBy = fieldOrderBy.FULL_NAME, ascendingOrder = true, numberPerPage = perPage, pageIndex = index }
            };
            Assert.True(server.Api.GetContactByCategory(token, query, out var list).Success);
            return list.data.Select(d => d.fullname).ToList();
        }

        [Fact]
        public void Contacts_are_categorised_and_listed_by_category()
        {
            var (token, _) = server.NewUser();
            var api = server.Api;
            var clients = NewCategory(token, "Clients");
            var friends = NewCategory(token, "Friends");
            var zoe = NewContact(token, "Zoe");
            var amy = NewContact(token, "Amy");
            var add = new ContactSetCategories { categoryGuids = new List<string> { clients }, contactGuids = new List<string> { zoe, amy }, setBehavior = BehaviorType.ADD };
            Assert.True(api.AddorSetCategories(token, add, out _).Success);
            Assert.Equal(new[] { "Amy Lin", "Zoe Lin" }, InCategory(token, clients));
            // With one contact per page, the sorted list Amy Lin, Zoe Lin puts Zoe alone at page
            // index 1.
            Assert.Equal(new[] { "Zoe Lin" }, InCategory(token, clients, 1, 1));

            var set = new ContactSetCategories { categoryGuids = new List<string> { friends }, contactGuids = new List<string> { zoe }, setBehavior = BehaviorType.SET };
            // SET replaces Zoe's categories with Friends only, and the result reports Friends for
            // her, so she drops out of Clients while Amy stays.
            Assert.True(api.AddorSetCategories(token, set, out var result).Success);
            Assert.Equal(friends, result.data.Single().data);
            Assert.True(api.GetContact(token, zoe, out PrivateContactData read).Success);
            Assert.Equal("Friends", read.data.belongCategories.Single().name);
            Assert.Equal(new[] { "Amy Lin" }, InCategory(token, clients));
        }

        [Fact]
        public void Removing_from_a_category_or_deleting_takes_contacts_off_its_list()
        {
            var (token, _) = server.NewUser();
            var (other, _) = server.NewUser();
            var api = server.Api;
            var clients = NewCategory(token, "Clients");
            var guids = new List<string> { NewContact(token, "Ann"), NewContact(token, "Bob"), NewContact(token, "Cid") };
            Assert.True(api.AddorSetCategories(token, new ContactSetCategories { categoryGuids = new List<string> { clients }, contactGuids = guids }, out _).Success);
            var remove = new ContactsRemoveFromCategoryData { categoryGuid = clients, contactGuids = new List<string> { guids[0] } };
            // Ann is removed from Clients and Bob is deleted outright, and either way the category
            // list keeps only Cid.
            Assert.True(api.RemoveListFromCategory(token, remove, out _).Success);
            Assert.True(api.DeleteContact(token, new DeleteContactData { contactGuids = new List<string> { guids[1] } }, out _).Success);
            Assert.Equal(new[] { "Cid Lin" }, InCategory(token, clients));

            var query = new ContactGetByCategoryData { categoryGuid = clients };
            // Another account gets 404 for the owner's category, and an unknown category guid also
            // gets 404.
            Assert.Equal(404, api.GetContactByCategory(other, query, out _).RetCode);
            Assert.Equal(404, api.RemoveListFromCategory(token, new ContactsRemoveFromCategoryData { categoryGuid = "unknown", contactGuids = guids }, out _).RetCode);
        }

        [Fact]
        public void Exported_contacts_are_recorded()
        {
            var (token, _) = server.NewUser();
            var api = server.Api;
            var contact = NewContact(token);
            var vCard = new ContactListtoSalesforce { contactGuids = new List<string> { contact } };
            // The export answers with the number of exported contacts, given as a string.
            Assert.True(api.ExportContactsToContactServer(token, vCard, out var exported).Success);
            Assert.Equal("1", exported.data);
            // After the Salesforce export, the contact reads back with isexportedtosalesforce set.
            Assert.True(api.ExportContactstoSalesforce(token, vCard, SALESFORCETARGET.LEAD, "sf-1", out _).Success);
            Assert.True(api.GetByGuidList(token, new PageSendResult { contactGuids = vCard.contactGuids, size = 10 }, out var page).Success);
            Assert.True(page.data.Single().isexportedtosalesforce);
            // GetByGuidList answers one page of the contacts asked.
            var guids = new List<string> { contact, NewContact(token, "Fay"), NewContact(token, "Gus") };
            // Three guids at two per page give totalPages 2. Page 1 is the second page and holds
            // only the third guid, so pages count from zero.
            Assert.True(api.GetByGuidList(token, new PageSendResult { contactGuids = guids, page = 1, size = 2 }, out page).Success);
            Assert.Equal((3, 2), (page.totalCount, page.totalPages));
            Assert.Equal(new[] { guids[2] }, page.data.Select(d => d.contactGuid));
        }

        [Fact]
        public void A_contact_of_another_account_is_not_readable_nor_changeable()
        {
            var (owner, ownerGuid) = server.NewUser();
            var (other, _) = server.NewUser();
            var api = server.Api;
            var contact = NewContact(owner);
            // The other account gets 404 on the owner's contact, as if it did not exist, and 403
            // when asking for the owner's uncorrected count.
            Assert.Equal(404, api.GetContact(other, contact, out PrivateContactData _).RetCode);
            Assert.Equal(404, api.ToggleFavoriteContacts(other, new ContactSetFavoriteData { contactGuids = new List<string> { contact } }, out _).RetCode);
            Assert.Equal(404, api.ExportContactsToContactServer(other, new ContactListtoSalesforce { contactGuids = new List<string> { contact } }, out _).RetCode);
            Assert.Equal(403, api.GetUncorrectedNumber(other, ownerGuid, out _).RetCode);
            // An empty list to mark as corrected and a guid-list query with no page size are both
            // refused with 422.
            Assert.Equal(422, api.SetListAsCorrected(owner, new List<string>(), out _).RetCode);
            Assert.Equal(422, api.GetByGuidList(owner, new PageSendResult { contactGuids = new List<string> { contact } }, out _).RetCode);
        }
    }
}
