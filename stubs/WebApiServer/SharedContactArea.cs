// The business-card server's stand-in: shared contacts (PublicContactService).
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSharedContacts(WebApplication app)
        {
            const string root = "/api/contact/public/";
            app.Map(this, root + "share_contacts_to_accounts", call =>
            {
                var caller = call.Account;
                var vo = call.Json<ContactShareAccounts>();
                var behavior = string.IsNullOrEmpty(vo.shareBehavior) ? BehaviorType.ADD : ParsedEnum<BehaviorType>(vo.shareBehavior, "shareBehavior");
                var targets = (vo.accountGuids ?? new List<string>()).Distinct().Select(g => KnownAccount(g ?? "")).ToList();
                if (targets.Count == 0 && behavior == BehaviorType.ADD) throw new ApiException(422, "accountGuids is required.");
                var contacts = SharableContacts(caller, vo.contactGuids);
                if (contacts.Any(c => targets.Any(t => t.Guid == c.OwnerGuid))) throw new ApiException(422, "A contact is not shared with its owner.");
                foreach (var contact in contacts)
                {
                    if (behavior == BehaviorType.SET)
                    {
                        foreach (var guid in contact.SharedTo.Keys.Where(g => targets.All(t => t.Guid != g)).ToList()) contact.SharedTo.Remove(guid);
                    }
                    foreach (var target in targets) contact.SharedTo.TryAdd(target.Guid, false);
                    SharedAccountsOf(contact);
                    Touch(contact, caller);
                }
                return Api.Ok(contacts.Count.ToString());
            });
            app.Map(this, root + "get_accounts_share_to_me", call =>
            {
                var caller = call.Account;
                return Api.Ok(Accounts.Values.Select(a => (Account: a, Count: SharedWith(caller, a).Count())).Where(x => x.Count > 0)
                    .Select(x => new ContactSharedAccountsInfo.Datum
                    {
                        accountGuid = x.Account.Guid, accountName = x.Account.Name, status = x.Account.Status, sharedContactCount = x.Count,
                        beBoss = caller.Boss == x.Account.Guid, beSubordinate = x.Account.Boss == caller.Guid
                    }).ToList());
            });
            // SharedContactData.Datum reads data as a bool: the count is in the answer's raw JSON (RowData), as the server sends it.
            app.Map(this, root + "get_contact_number_shared_by_accounts", call =>
            {
                var caller = call.Account;
                var owners = call.Json<List<string>>().Distinct().Select(g => KnownAccount(g ?? "")).ToList();
                return Api.Ok(owners.Select(a => new { guid = a.Guid, data = SharedWith(caller, a).Count() }).ToList());
            });
            app.Map(this, root + "get_contact_number_shared_by_all", call =>
            {
                var caller = call.Account;
                return Api.Ok(SharedToMe(caller).Count().ToString());
            });
            app.Map(this, root + "get_contact_number_shared_by_all_subordinates", call =>
            {
                var caller = call.Account;
                return Api.Ok(SharedToMe(caller).Count(c => Accounts.TryGetValue(c.OwnerGuid, out var owner) && owner.Boss == caller.Guid).ToString());
            });
            app.Map(this, root + "get_download_status_of_shared_contacts", call =>
            {
                var caller = call.Account;
                return Api.Ok(SharedContacts(caller, call.Json<List<string>>()).Select(c => new SharedContactData.Datum { guid = c.Data.guid, data = c.SharedTo[caller.Guid] }).ToList());
            });
            app.Map(this, root + "get_shared_contacts_of_account", call =>
            {
                var vo = call.Json<SharedContactsByAccountConfig>();
                var caller = call.Account;
                var owner = KnownAccount(vo.accountGuid ?? "");
                var page = SharedPage(caller, SharedWith(caller, owner), vo.intervalFilter?.timeStart, vo.intervalFilter?.timeEnd,
                    vo.pageInfo?.fieldOrderBy, vo.pageInfo?.ascendingOrder ?? true, vo.pageInfo?.numberPerPage ?? 0, vo.pageInfo?.pageIndex ?? 0);
                return JsonConvert.DeserializeObject<ContactSimpleInfo>(JsonConvert.SerializeObject(page));
            });
            app.Map(this, root + "get_shared_status_of_all_accounts_for_private_contact", call =>
            {
                var caller = call.Account;
                var contact = OwnContact(caller, call.Param("contactGuid"));
                return Api.Ok(Accounts.Values.Select(a => new ContactSharedAccountsResult.Datum
                {
                    accountGuid = a.Guid, accountName = a.Name, status = a.Status, beOwner = a == caller, beShared = contact.SharedTo.ContainsKey(a.Guid),
                    beBoss = caller.Boss == a.Guid, beSubordinate = a.Boss == caller.Guid, sharedContactCount = LiveContacts(caller).Count(c => c.SharedTo.ContainsKey(a.Guid))
                }).ToList());
            });
            // A download copies each shared contact into the caller's own contacts, in categories of the same names (made when missing),
            // and marks it downloaded by the caller; the answer holds the copies' guids.
            app.Map(this, root + "download_shared_contacts_with_their_categories", call =>
            {
                var caller = call.Account;
                var copies = SharedContacts(caller, call.Json<List<string>>()).Select(c =>
                {
                    c.SharedTo[caller.Guid] = true;
                    var copy = NewPrivateContact(caller, JsonConvert.SerializeObject(c.Data));
                    copy.Data.beCorrected = c.Data.beCorrected;
                    foreach (var image in c.Images) SetContactImage(copy, image.Key, image.Value, Guid.NewGuid().ToString());
                    copy.Categories.UnionWith(c.Categories.Where(Categories.ContainsKey).Select(g => SameCategory(caller, Categories[g]).Guid));
                    return copy.Data.guid;
                }).ToList();
                return Api.Ok(string.Join(",", copies));
            });
            app.Map(this, root + "set_owner_of_contacts", call =>
            {
                var caller = call.Account;
                var vo = call.Json<SetOwnerofContacts>();
                var owner = KnownAccount(vo.newOwnerAccountGuid ?? "");
                return Api.Ok(SharableContacts(caller, vo.contactGuids).Select(c =>
                {
                    // The old owner's categories and a share with the new owner have no meaning for the new owner.
                    c.OwnerGuid = c.Data.ownerGuid = owner.Guid;
                    c.Data.ownerName = owner.Name;
                    c.Categories.Clear();
                    c.SharedTo.Remove(owner.Guid);
                    SharedAccountsOf(c);
                    Touch(c, caller);
                    return new CategoriesMultiLayerResult.Datum { guid = c.Data.guid, data = owner.Guid };
                }).ToList());
            });
        }

        // The live contacts shared with the caller by any account.
        private IEnumerable<Contact> SharedToMe(Account caller) => Contacts.Values.Where(c => !c.Deleted && c.SharedTo.ContainsKey(caller.Guid));

        // The contacts of the guids shared with the caller: 404 when unknown, deleted or not shared with it.
        private List<Contact> SharedContacts(Account caller, List<string> guids)
        {
            if (guids == null || guids.Count == 0) throw new ApiException(422, "contactGuids is required.");
            return guids.Distinct().Select(g => Contacts.TryGetValue(g ?? "", out var c) && !c.Deleted && c.SharedTo.ContainsKey(caller.Guid)
                ? c : throw new ApiException(404, "No contact " + g + " shared with you.")).ToList();
        }

        // The contacts the caller may share or give away: its own (an admin: any); 404 unknown, 403 another's.
        private List<Contact> SharableContacts(Account caller, List<string> guids)
        {
            if (guids == null || guids.Count == 0) throw new ApiException(422, "contactGuids is required.");
            var contacts = guids.Distinct().Select(g => Contacts.TryGetValue(g ?? "", out var c) && !c.Deleted ? c : throw new ApiException(404, "No contact " + g + ".")).ToList();
            if (caller.Role != "ADMIN" && contacts.Any(c => c.OwnerGuid != caller.Guid)) throw new ApiException(403, "Only the owner may share or give away a contact.");
            return contacts;
        }

        // The contact's beSharedAccounts, as read back, from the accounts it is shared with.
        private void SharedAccountsOf(Contact contact)
        {
            contact.Data.beSharedAccounts = contact.SharedTo.Keys.Where(Accounts.ContainsKey).Select(g => Accounts[g])
                .Select(a => new SyncContactGetDataResult.BeSharedAccount { guid = a.Guid, name = a.Name, email = a.Email, status = a.Status }).ToList();
        }

        // The account's category at the same path of names as another account's category, made when missing.
        private Category SameCategory(Account account, Category category)
        {
            var parent = category.ParentGuid != null && Categories.TryGetValue(category.ParentGuid, out var p) ? SameCategory(account, p).Guid : null;
            return Children(account.Guid, parent).FirstOrDefault(c => c.Name == category.Name) ?? NewCategory(account.Guid, category.Name, parent);
        }
    }
}
