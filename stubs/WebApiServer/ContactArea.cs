// The business-card server's stand-in: private contacts, their images and exports (PrivateContactService).
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // Images sent to upload_image, by file guid, until a contact takes them.
        public readonly Dictionary<string, (string OwnerGuid, byte[] Bytes)> PreuploadedImages = new Dictionary<string, (string, byte[])>();

        public void MapContacts(WebApplication app)
        {
            const string root = "/api/contact/private/";
            app.Map(this, root + "create_with_image", call =>
            {
                var account = call.Account;
                var parts = ContactParts(call);
                if (!parts.TryGetValue("contactCreationVo", out var vo) || vo.Length == 0) throw new ApiException(422, "contactCreationVo is required.");
                var contact = NewPrivateContact(account, Encoding.UTF8.GetString(vo));
                foreach (var type in Enum.GetValues<IMAGETYPE>())
                {
                    if (parts.TryGetValue(type.ToString().ToLower() + "Image", out var image) && image.Length > 0)
                        SetContactImage(contact, type, image, Guid.NewGuid().ToString());
                }
                return Api.Ok(contact.Data.guid);
            });
            app.Map(this, root + "upload_image", call =>
            {
                var account = call.Account;
                var file = call.Multipart?.Files["multipartFile"];
                if (file == null || file.Length == 0) throw new ApiException(422, "multipartFile is required.");
                var bytes = new MemoryStream();
                file.CopyTo(bytes);
                var guid = Guid.NewGuid().ToString();
                PreuploadedImages[guid] = (account.Guid, bytes.ToArray());
                return Api.Ok(guid);
            });
            app.Map(this, root + "create_with_pre_upload_image", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactWithPreuploadImageData>();
                var images = new[] { vo.frontImageFileGuid, vo.rearImageFileGuid, vo.logoImageFileGuid }.Select(g => TakePreuploaded(account, g)).ToList();
                var contact = NewPrivateContact(account, call.Body);
                TakeImages(contact, images, vo.frontImageFileGuid, vo.rearImageFileGuid, vo.logoImageFileGuid);
                return Api.Ok(contact.Data.guid);
            });
            app.Map(this, root + "get", call => Api.Ok(PrivateContactView(OwnContact(call.Account, call.Param("contactGuid")))));
            app.Map(this, root + "update", call =>
            {
                var account = call.Account;
                var vo = call.Json<SyncUpdateContactData>();
                var contact = OwnContact(account, vo.contactGuid);
                var categories = vo.belongingCategories?.Select(c => OwnedCategory(account.Guid, c.guid).Guid).ToList();
                var images = new[] { vo.frontImageFileGuid, vo.rearImageFileGuid, vo.logoImageFileGuid }.Select(g => TakePreuploaded(account, g)).ToList();
                // The body's fields of the same names as the stored contact's (names, phones... beCorrected) replace them.
                JsonConvert.PopulateObject(call.Body, contact.Data, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
                TakeImages(contact, images, vo.frontImageFileGuid, vo.rearImageFileGuid, vo.logoImageFileGuid);
                if (categories != null) contact.Categories = new HashSet<string>(categories);
                Touch(contact, account);
                return Api.Ok(contact.Data.guid);
            });
            app.Map(this, root + "delete", call =>
            {
                var account = call.Account;
                var guids = call.Json<DeleteContactData>().contactGuids;
                if (guids == null || guids.Count == 0) throw new ApiException(422, "contactGuids is required.");
                return Api.Ok(guids.Select(g =>
                {
                    bool live = Contacts.TryGetValue(g, out var c) && !c.Deleted && c.OwnerGuid == account.Guid;
                    if (live)
                    {
                        c.Deleted = true;
                        Touch(c, account);
                    }
                    return new SharedContactData.Datum { guid = g, data = live };
                }).ToList());
            });
            app.Map(this, root + "get_contact_image_base64", call =>
            {
                var contact = OwnContact(call.Account, call.Param("contactGuid"));
                var type = ParsedEnum<IMAGETYPE>(call.Required("imageType"), "imageType");
                if (!contact.Images.TryGetValue(type, out var image)) throw new ApiException(404, "The contact has no " + type + " image.");
                return Api.Ok(Convert.ToBase64String(image));
            });
            app.Map(this, root + "add_or_set_categories", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactSetCategories>();
                if (vo.categoryGuids == null || vo.categoryGuids.Count == 0) throw new ApiException(422, "categoryGuids is required.");
                var categories = vo.categoryGuids.Select(g => OwnedCategory(account.Guid, g).Guid).ToList();
                return Api.Ok(OwnContacts(account, vo.contactGuids).Select(c =>
                {
                    if (vo.setBehavior == BehaviorType.SET) c.Categories.Clear();
                    c.Categories.UnionWith(categories);
                    Touch(c, account);
                    return new CategoriesMultiLayerResult.Datum { guid = c.Data.guid, data = string.Join(",", c.Categories) };
                }).ToList());
            });
            app.Map(this, root + "get_by_category", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactGetByCategoryData>();
                var category = OwnedCategory(account.Guid, vo.categoryGuid);
                var page = vo.pageInfo ?? new GetContactsSharedByCategoryVo.PageInfo { ascendingOrder = true };
                Func<ContactSimpleInfo.Datum, string> key = page.fieldOrderBy == fieldOrderBy.FULL_NAME ? d => d.fullname
                    : page.fieldOrderBy == fieldOrderBy.COMPANY ? d => d.company : d => d.createdTime;
                var list = LiveContacts(account).Where(c => c.Categories.Contains(category.Guid)).Select(PrivateSimpleInfo);
                list = page.ascendingOrder ? list.OrderBy(key, StringComparer.OrdinalIgnoreCase) : list.OrderByDescending(key, StringComparer.OrdinalIgnoreCase);
                var result = new ContactGetByCategoryDataResult { errorCode = 200, message = "success" };
                result.data = PageOf(list.ToList(), page.pageIndex, page.numberPerPage, out var total, out var pages);
                result.totalCount = total;
                result.totalPages = pages;
                return result;
            });
            app.Map(this, root + "remove_list_from_category", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactsRemoveFromCategoryData>();
                var category = OwnedCategory(account.Guid, vo.categoryGuid);
                var contacts = OwnContacts(account, vo.contactGuids);
                foreach (var c in contacts.Where(c => c.Categories.Remove(category.Guid))) Touch(c, account);
                return Api.Ok(contacts.Count.ToString());
            });
            app.Map(this, root + "toggle_favorite_contacts", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactSetFavoriteData>();
                var contacts = OwnContacts(account, vo.contactGuids);
                foreach (var c in contacts)
                {
                    c.Data.beFavorite = vo.beFavorite;
                    Touch(c, account);
                }
                return Api.Ok(contacts.Count.ToString());
            });
            // The service sends no body: the list is the signed-in account's.
            app.Map(this, root + "get_uncorrected_list", call =>
                Api.Ok(LiveContacts(call.Account).Where(c => !c.Data.beCorrected).Select(PrivateSimpleInfo).ToList()));
            app.Map(this, root + "get_uncorrected_number", call =>
            {
                var account = call.Account;
                var guid = call.Required("accountGuid");
                if (!Accounts.TryGetValue(guid, out var owner)) throw new ApiException(404, "No account " + guid + ".");
                if (owner != account && account.Role != "ADMIN") throw new ApiException(403, "Only an administrator may count another account's contacts.");
                return Api.Ok(LiveContacts(owner).Count(c => !c.Data.beCorrected).ToString());
            });
            app.Map(this, root + "set_list_as_corrected", call =>
            {
                var account = call.Account;
                List<string> guids;
                try
                {
                    guids = JsonConvert.DeserializeObject<List<string>>(call.Required("contactGuids"));
                }
                catch (JsonException)
                {
                    throw new ApiException(422, "contactGuids must be a JSON list of contact guids.");
                }
                var contacts = OwnContacts(account, guids);
                foreach (var c in contacts)
                {
                    c.Data.beCorrected = true;
                    Touch(c, account);
                }
                return Api.Ok(contacts.Count.ToString());
            });
            app.Map(this, WebApiUrl.Contact.GetByGuidList, call =>
            {
                var account = call.Account;
                var vo = call.Json<PageSendResult>();
                if (vo.size <= 0 || vo.page < 0) throw new ApiException(422, "page (from 0) and size (above 0) are required.");
                var result = new PageResponseResult { errorCode = 200, message = "success" };
                result.data = PageOf(OwnContacts(account, vo.contactGuids).Select(PrivateSimpleInfo).ToList(), vo.page, vo.size, out var total, out var pages);
                result.totalCount = total;
                result.totalPages = pages;
                return result;
            });
            // The contact server and Salesforce are outside services: the stand-in records what was exported, for whom and when.
            app.Map(this, WebApiUrl.Contact.ExportContactsToContactServer, call => ExportPrivateContacts(call, "CONTACT_SERVER", null, null));
            app.Map(this, WebApiUrl.Contact.ExportContactsToSalesforce, call => ExportPrivateContacts(call, "SALESFORCE",
                ParsedEnum<SALESFORCETARGET>(call.Required("salesforceTarget"), "salesforceTarget").ToString(), call.Param("salesforceAccountId")));
        }

        private object ExportPrivateContacts(Call call, string target, string salesforceTarget, string salesforceAccountId)
        {
            var account = call.Account;
            var contacts = OwnContacts(account, call.Json<ContactListtoSalesforce>().contactGuids);
            Exports.Add(new Export
            {
                AccountGuid = account.Guid, Target = target, SalesforceTarget = salesforceTarget, SalesforceAccountId = salesforceAccountId,
                ContactGuids = contacts.Select(c => c.Data.guid).ToList()
            });
            return Api.Ok(contacts.Count.ToString());
        }

        // A new contact of the account from the JSON of ContactWithImageData; new contacts are uncorrected until SetListAsCorrected.
        private Contact NewPrivateContact(Account account, string json)
        {
            var data = JsonConvert.DeserializeObject<SyncContactGetDataResult.Data>(json) ?? throw new ApiException(422, "The contact's fields are required.");
            data.guid = Guid.NewGuid().ToString();
            data.beCorrected = data.beFavorite = false;
            data.creatorGuid = data.ownerGuid = account.Guid;
            data.creatorName = data.ownerName = account.Name;
            data.createTime = Time(DateTime.Now);
            data.images = new List<SyncContactGetDataResult.Image>();
            data.beSharedAccounts = new List<SyncContactGetDataResult.BeSharedAccount>();
            var contact = new Contact { Data = data, OwnerGuid = account.Guid };
            Touch(contact, account);
            Contacts[data.guid] = contact;
            return contact;
        }

        private void Touch(Contact contact, Account editor)
        {
            contact.Modified = DateTime.Now;
            contact.Data.modifyTime = contact.Data.modifyTimeForDisplay = contact.Data.syncModifyTime = Time(contact.Modified);
            contact.Data.editorGuid = editor.Guid;
            contact.Data.editorName = editor.Name;
        }

        private void SetContactImage(Contact contact, IMAGETYPE type, byte[] bytes, string guid)
        {
            contact.Images[type] = bytes;
            contact.Data.images = (contact.Data.images ?? new List<SyncContactGetDataResult.Image>()).Where(i => i.type != type.ToString()).ToList();
            contact.Data.images.Add(new SyncContactGetDataResult.Image { guid = guid, type = type.ToString(), sha1 = Convert.ToHexString(SHA1.HashData(bytes)).ToLower() });
        }

        // An image the account uploaded (null for no guid): 404 when unknown or another's.
        private byte[] TakePreuploaded(Account account, string guid)
        {
            if (string.IsNullOrEmpty(guid)) return null;
            if (!PreuploadedImages.TryGetValue(guid, out var image) || image.OwnerGuid != account.Guid) throw new ApiException(404, "No uploaded image " + guid + ".");
            return image.Bytes;
        }

        // Front, rear and logo images taken from the uploads (in that order), which they leave.
        private void TakeImages(Contact contact, List<byte[]> images, params string[] guids)
        {
            for (int i = 0; i < 3; i++)
            {
                if (images[i] == null) continue;
                SetContactImage(contact, (IMAGETYPE)i, images[i], guids[i]);
                PreuploadedImages.Remove(guids[i]);
            }
        }

        // The contact as read back, with the names of the categories it belongs to now.
        private SyncContactGetDataResult.Data PrivateContactView(Contact contact)
        {
            contact.Data.belongCategories = contact.Categories.Where(Categories.ContainsKey).Select(g => Categories[g]).Select(c => new SyncContactGetDataResult.BelongCategory
            {
                guid = c.Guid, name = c.Name, categoryType = c.Type.ToString(), updateTime = Time(c.UpdateTime)
            }).ToList();
            return contact.Data;
        }

        private ContactSimpleInfo.Datum PrivateSimpleInfo(Contact contact)
        {
            var d = contact.Data;
            var name = d.names?.FirstOrDefault();
            var job = d.jobinfos?.FirstOrDefault();
            return new ContactSimpleInfo.Datum
            {
                contactGuid = d.guid, createdTime = d.createTime, iscorrected = d.beCorrected, contactImageNum = contact.Images.Count,
                fullname = name == null ? "" : string.Join(" ", new[] { name.firstName, name.middleName, name.lastName }.Where(s => !string.IsNullOrEmpty(s))),
                company = job?.companyName, department = job?.department, jobTitle = job?.jobTitle,
                isexportedtosalesforce = Exports.Any(e => e.Target == "SALESFORCE" && e.ContactGuids.Contains(d.guid)),
                ownerAccountGuid = contact.OwnerGuid, ownerAccountName = Accounts.TryGetValue(contact.OwnerGuid, out var owner) ? owner.Name : null
            };
        }

        private IEnumerable<Contact> LiveContacts(Account account) => Contacts.Values.Where(c => !c.Deleted && c.OwnerGuid == account.Guid);

        // The account's live contact of the guid: 422 when none is given, 404 when unknown, deleted or another's.
        private Contact OwnContact(Account account, string guid)
        {
            if (string.IsNullOrEmpty(guid)) throw new ApiException(422, "contactGuid is required.");
            if (!Contacts.TryGetValue(guid, out var contact) || contact.Deleted || contact.OwnerGuid != account.Guid) throw new ApiException(404, "No contact " + guid + ".");
            return contact;
        }

        private List<Contact> OwnContacts(Account account, List<string> guids)
        {
            if (guids == null || guids.Count == 0) throw new ApiException(422, "contactGuids is required.");
            return guids.Distinct().Select(g => OwnContact(account, g)).ToList();
        }

        // One page (from 0) of the list; every item when size is 0 or less.
        private static List<T> PageOf<T>(List<T> items, int page, int size, out int total, out int pages)
        {
            total = items.Count;
            if (size <= 0) size = Math.Max(total, 1);
            pages = (total + size - 1) / size;
            return items.Skip(Math.Max(page, 0) * size).Take(size).ToList();
        }

        private static T ParsedEnum<T>(string value, string name) where T : struct, Enum
        {
            if (!Enum.TryParse<T>(value, true, out var parsed) || !Enum.IsDefined(parsed)) throw new ApiException(422, name + " must be one of " + string.Join(", ", Enum.GetNames<T>()) + ".");
            return parsed;
        }

        // The parts of create_with_image's multipart body, by name, read as the server reads them: the closing marker
        // "--boundary--" ends the body (RFC 2046), where ASP.NET's reader would read on past it. The raw body is split at each boundary.
        private static Dictionary<string, byte[]> ContactParts(Call call)
        {
            var parts = new Dictionary<string, byte[]>();
            if (!MediaTypeHeaderValue.TryParse(call.Context.Request.ContentType, out var type) || type.Boundary.Length == 0) return parts;
            var boundary = Encoding.ASCII.GetBytes("--" + HeaderUtilities.RemoveQuotes(type.Boundary).Value);
            var raw = call.RawBody;
            int at = raw.AsSpan().IndexOf(boundary);
            while (at >= 0 && !raw.AsSpan(at + boundary.Length).StartsWith("--"u8))
            {
                int from = at + boundary.Length;
                int next = raw.AsSpan(from).IndexOf(boundary);
                int end = next < 0 ? raw.Length : from + next;
                int blank = raw.AsSpan(from, end - from).IndexOf("\r\n\r\n"u8);
                if (blank >= 0)
                {
                    var name = Regex.Match(Encoding.UTF8.GetString(raw, from, blank), "(?<!file)name=\"([^\"]*)\"").Groups[1].Value;
                    int start = from + blank + 4, stop = end;
                    if (stop - start >= 2 && raw[stop - 2] == '\r' && raw[stop - 1] == '\n') stop -= 2;
                    parts[name] = raw[start..stop];
                }
                at = next < 0 ? -1 : end;
            }
            return parts;
        }
    }
}
