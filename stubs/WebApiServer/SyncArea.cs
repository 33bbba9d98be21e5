// The business-card server's stand-in: contact sync (SyncService), on the store's contacts and categories.
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // The contact's text fields (what its text SHA-1 covers), and what an update of its CONTENT also copies.
        public static readonly string[] SyncTextFields = { "names", "phones", "emails", "addresses", "jobinfos", "ims", "socials", "urls", "dates", "customDataList", "birthday", "nickname", "note", "uniformNumber" };
        private static readonly string[] SyncContentFields = SyncTextFields.Concat(new[] { "beCorrected", "recogLanguageFront", "recogLanguageBack" }).ToArray();
        // The components UpdateCheck names and UpdateContact's updateComponents take.
        private static readonly string[] SyncComponents = { "CONTENT", "CATEGORY", "FRONT", "REAR", "LOGO" };

        public void MapSync(WebApplication app)
        {
            app.Map(this, "/api/Sync/StartSync", call =>
            {
                var account = call.Account;
                var sync = call.Json<StartSyncData>();
                if (!string.IsNullOrEmpty(sync.accountGuid) && sync.accountGuid != account.Guid) throw new ApiException(403, "Only the signed-in account's contacts can be synced.");
                var now = DateTime.Now;
                var token = SyncToken(call);
                account.FirstSync ??= now;
                account.SyncingTokens.Add(token);
                // What the client must do with each contact it names.
                var actions = new List<StartSyncDataResult.ContactcompareActionList>();
                foreach (var entry in sync.contactSyncInfoList ?? new List<StartSyncData.ContactSyncInfoList>())
                {
                    var c = SyncOwnContact(account, entry.contactGuid);
                    actions.Add(new StartSyncDataResult.ContactcompareActionList
                    {
                        contactGuid = entry.contactGuid, updateAction = SyncActionOf(c, SyncParseAction(entry.action), entry.lastModifyTime),
                        lastModifyTime = c == null ? entry.lastModifyTime : SyncTime(c.Modified)
                    });
                }
                // The server's changes the client has not received (after its last receipt, or after the page before), not its own, a page at a time.
                var from = sync.isContactContinueSeek ? SyncParseTime(sync.contactContinueSeekTime, "contactContinueSeekTime")
                    : sync.isContactFirstSync || string.IsNullOrEmpty(sync.contactLastRecTime) ? DateTime.MinValue : SyncParseTime(sync.contactLastRecTime, "contactLastRecTime");
                var named = actions.Select(a => a.contactGuid).ToHashSet();
                var changes = Contacts.Where(kv => kv.Value.OwnerGuid == account.Guid && !named.Contains(kv.Key) && kv.Value.LastChange > from
                        && (sync.isContactFirstSync ? !kv.Value.Deleted : kv.Value.SyncChangedBy != token))
                    .OrderBy(kv => kv.Value.LastChange).ToList();
                int size = Settings.GetValue("SyncPageSize", 100);
                // A page ends between two times, so that the next one starts after the last time it holds.
                var page = changes.TakeWhile((kv, i) => i < size || kv.Value.LastChange == changes[size - 1].Value.LastChange).ToList();
                actions.AddRange(page.Select(kv => new StartSyncDataResult.ContactcompareActionList
                {
                    contactGuid = kv.Key, updateAction = kv.Value.Deleted ? SYNCACTION.DELETE_LOCAL : SYNCACTION.DOWNLOAD, lastModifyTime = SyncTime(kv.Value.Modified)
                }));
                bool more = page.Count < changes.Count;
                return Api.Ok(new StartSyncDataResult.Data
                {
                    contactcompareActionList = actions,
                    isNeedContactContinueSeek = more,
                    contactContinueSeekTimeResult = more ? SyncTime(page.Last().Value.LastChange) : null,
                    contactLastRecTimeResult = SyncTime(now),
                    firstSyncTimeResult = SyncTime(account.FirstSync.Value)
                });
            });
            app.Map(this, "/api/Sync/SyncDone", call =>
            {
                var account = call.Account;
                if (!account.SyncingTokens.Remove(SyncToken(call))) throw new ApiException(422, "No sync was started.");
                account.LastSync = DateTime.Now;
                return Api.Ok(SyncTime(account.LastSync.Value));
            });
            app.Map(this, "/api/Sync/Category/Create", call =>
            {
                var account = call.Account;
                var data = call.Json<SyncCategoryData>();
                if (string.IsNullOrEmpty(data.name)) throw new ApiException(422, "name is required.");
                var category = new Category { Name = data.name, OwnerGuid = account.Guid, Type = CATEGORYTYPE.NORMAL };
                if (!string.IsNullOrEmpty(data.guid)) category.Guid = data.guid;
                if (Categories.ContainsKey(category.Guid)) throw new ApiException(422, "The category guid is in use.");
                if (!string.IsNullOrEmpty(data.categoryType) && !Enum.TryParse(data.categoryType, true, out category.Type)) throw new ApiException(422, "Unknown categoryType.");
                if (!string.IsNullOrEmpty(data.updateTime)) category.UpdateTime = SyncParseTime(data.updateTime, "updateTime");
                category.Order = Categories.Values.Count(c => c.OwnerGuid == account.Guid && c.ParentGuid == null);
                Categories[category.Guid] = category;
                return Api.Ok(new SyncCategoryData { guid = category.Guid, name = category.Name, categoryType = category.Type.ToString(), updateTime = SyncTime(category.UpdateTime) });
            });
            app.Map(this, "/api/Sync/Contact/Create", call =>
            {
                var account = call.Account;
                var data = call.Json<SyncContactData>();
                if (!string.IsNullOrEmpty(data.ownerAccountGuid) && data.ownerAccountGuid != account.Guid) throw new ApiException(403, "A contact is created for another account with CreateContactForAccount.");
                return Api.Ok(SyncAnswer(SyncNewContact(call, account, account, data)));
            });
            app.Map(this, "/api/contact/private/create_with_pre_upload_image_for_account", call =>
            {
                var account = call.Account;
                var receiver = Accounts.GetValueOrDefault(call.Required("contactReceiverAccountGuid")) ?? throw new ApiException(404, "Unknown account.");
                return Api.Ok(SyncNewContact(call, account, receiver, call.Json<SyncContactData>()).Data.guid);
            });
            app.Map(this, "/api/Sync/Contact/Get", call =>
            {
                var account = call.Account;
                var c = Contacts.GetValueOrDefault(call.Required("contactGuid"));
                if (c == null || c.Deleted || c.OwnerGuid != account.Guid && !c.SharedTo.ContainsKey(account.Guid)) throw new ApiException(404, "Unknown contact.");
                return Api.Ok(SyncFilled(c));
            });
            app.Map(this, "/api/Sync/Contact/Update", call =>
            {
                var account = call.Account;
                var update = call.Json<SyncUpdateContactData>();
                var c = SyncLiveContact(account, update.contactGuid);
                var parts = update.updateComponents == null || update.updateComponents.Count == 0 ? SyncComponents : update.updateComponents.Select(p => p?.ToUpperInvariant()).ToArray();
                if (parts.Except(SyncComponents).Any()) throw new ApiException(422, "updateComponents takes " + string.Join(", ", SyncComponents) + ".");
                var content = SyncCopy<SyncContactGetDataResult.Data>(update);
                var categories = parts.Contains("CATEGORY") ? SyncCategoriesOf(c.OwnerGuid, update.belongingCategories?.Select(b => b.guid)) : null;
                var shares = update.shareToAccountGuids == null ? null : SyncSharedAccounts(update.shareToAccountGuids);
                var modified = string.IsNullOrEmpty(update.displayModifyTime) ? DateTime.Now : SyncParseTime(update.displayModifyTime, "displayModifyTime");
                if (parts.Contains("CONTENT"))
                {
                    foreach (var field in SyncContentFields)
                    {
                        var property = typeof(SyncContactGetDataResult.Data).GetProperty(field);
                        property.SetValue(c.Data, property.GetValue(content));
                    }
                }
                if (categories != null) c.Categories = categories;
                if (shares != null) c.SharedTo = shares.ToDictionary(g => g, g => c.SharedTo.GetValueOrDefault(g));
                SyncSetImageFiles(c, parts.Contains("FRONT") ? update.frontImageFileGuid : null, parts.Contains("REAR") ? update.rearImageFileGuid : null,
                    parts.Contains("LOGO") ? update.logoImageFileGuid : null);
                SyncTouch(call, c, modified);
                c.Data.editorGuid = account.Guid;
                c.Data.editorName = account.Name;
                return Api.Ok(SyncAnswer(c));
            });
            app.Map(this, "/api/Sync/Contact/Delete", call =>
            {
                var account = call.Account;
                SyncSameAccount(account, call.Param("accountGuid"));
                var c = SyncLiveContact(account, call.Required("contactGuid"));
                c.Deleted = true;
                SyncTouch(call, c, DateTime.Now);
                return Api.Ok(c.Data.guid);
            });
            app.Map(this, "/api/Sync/Contact/IsExist", call =>
            {
                var account = call.Account;
                SyncSameAccount(account, call.Param("AccountID"));
                var c = SyncOwnContact(account, call.Required("contactGuid"));
                return Api.Ok((c != null && !c.Deleted).ToString().ToLowerInvariant());
            });
            app.Map(this, "/api/Sync/Contact/CheckStatus", call =>
            {
                var account = call.Account;
                var vo = call.Json<ContactCheckVo>();
                SyncSameAccount(account, vo.accountID);
                if (string.IsNullOrEmpty(vo.contactID)) throw new ApiException(422, "contactID is required.");
                return Api.Ok(SyncActionOf(SyncOwnContact(account, vo.contactID), vo.actionType, vo.modifyTime));
            });
            app.Map(this, "/api/Sync/Contact/UpdateCheck", call =>
            {
                var account = call.Account;
                var check = call.Json<ContactUpdateCheck>();
                SyncSameAccount(account, check.accountGuid);
                var c = SyncOwnContact(account, check.contactGuid) ?? throw new ApiException(404, "Unknown contact.");
                var sent = new[] { check.contentSHA1, check.categorySHA1, check.frontImageSHA1, check.backImageSHA1, check.logoSHA1 };
                var stored = new[] { c.TextSha1, c.CategorySha1, c.ImageSha1(IMAGETYPE.FRONT), c.ImageSha1(IMAGETYPE.REAR), c.ImageSha1(IMAGETYPE.LOGO) };
                var status = SyncActionOf(c, ACTION.MODIFY, check.lastModifyTime);
                return Api.Ok(new ContactUpdateCheckResult.Data
                {
                    contactStatus = status.ToString(),
                    updateComponents = c.Deleted ? new List<string>()
                        : SyncComponents.Where((p, i) => !string.Equals(sent[i] ?? "", stored[i] ?? "", StringComparison.OrdinalIgnoreCase)).ToList()
                });
            });
            // Full sync: the account's contacts on the server were all deleted after the client's last receipt.
            app.Map(this, "/api/Sync/IsNeedFullSync", call =>
            {
                var account = call.Account;
                var text = call.Required("contactLastRecTime");
                var received = SyncParseTime(text, "contactLastRecTime");
                var own = Contacts.Values.Where(c => c.OwnerGuid == account.Guid).ToList();
                return Api.Ok((own.Count > 0 && own.All(c => c.Deleted) && SyncCut(own.Max(c => c.LastChange), text) > received).ToString().ToLowerInvariant());
            });
            // Restore: the database was built after the build time the client knows (GetDBBuildTime's answer).
            app.Map(this, "/api/Sync/IsNeedRestore", call =>
            {
                call.Account.ToString();
                var text = call.Required("dbBuildTime");
                return Api.Ok((SyncCut(BuildTime, text) > SyncParseTime(text, "dbBuildTime")).ToString().ToLowerInvariant());
            });
        }

        // The sync's times, to the tick: a receipt or page time falls between two changes, never on one.
        public static string SyncTime(DateTime time) => time.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);

        // A stored time at the precision of the time text it is compared with (its digits after the seconds).
        private static DateTime SyncCut(DateTime time, string text)
        {
            int dot = text.IndexOf('.');
            int digits = dot < 0 ? 0 : Math.Min(7, text.Skip(dot + 1).TakeWhile(char.IsDigit).Count());
            long unit = (long)Math.Pow(10, 7 - digits);
            return new DateTime(time.Ticks - time.Ticks % unit);
        }

        public static string SyncSha1(string text) => Convert.ToHexString(SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        private static T SyncCopy<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        private static string SyncToken(Call call) => call.Context.Request.Headers["X-Auth-Token"].ToString();

        private static DateTime SyncParseTime(string value, string name)
        {
            if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var time)) throw new ApiException(422, name + " must be a time.");
            return time;
        }

        // The client's own change named in a sync list: ADD, MODIFY (also when empty) or DELETE.
        private static ACTION SyncParseAction(string action)
        {
            if (string.IsNullOrEmpty(action)) return ACTION.MODIFY;
            if (!Enum.TryParse(action, true, out ACTION parsed) || !Enum.IsDefined(parsed)) throw new ApiException(422, "Unknown action " + action + ".");
            return parsed;
        }

        // What the client must do with a contact it holds, given its own change and modify time; c is the account's contact, or null.
        // The newer side wins; a contact deleted on the server is deleted on the client.
        private static SYNCACTION SyncActionOf(Contact c, ACTION action, string time)
        {
            var client = SyncParseTime(time, "modifyTime");
            if (c == null) return action == ACTION.DELETE ? SYNCACTION.NONE : SYNCACTION.UPLOAD;
            if (c.Deleted) return action == ACTION.DELETE ? SYNCACTION.NONE : SYNCACTION.DELETE_LOCAL;
            int newer = SyncCut(c.Modified, time).CompareTo(client);
            if (action == ACTION.DELETE) return newer > 0 ? SYNCACTION.DOWNLOAD : SYNCACTION.DELETE_SERVER;
            return newer > 0 ? SYNCACTION.DOWNLOAD : newer < 0 ? SYNCACTION.UPLOAD : SYNCACTION.NONE;
        }

        private static void SyncSameAccount(Account account, string accountGuid)
        {
            if (!string.IsNullOrEmpty(accountGuid) && accountGuid != account.Guid) throw new ApiException(403, "Only the signed-in account's contacts are synced.");
        }

        private Contact SyncOwnContact(Account account, string guid)
        {
            if (string.IsNullOrEmpty(guid)) throw new ApiException(422, "contactGuid is required.");
            return Contacts.TryGetValue(guid, out var c) && c.OwnerGuid == account.Guid ? c : null;
        }

        private Contact SyncLiveContact(Account account, string guid)
        {
            var c = SyncOwnContact(account, guid);
            if (c == null || c.Deleted) throw new ApiException(404, "Unknown contact.");
            return c;
        }

        private HashSet<string> SyncCategoriesOf(string ownerGuid, IEnumerable<string> guids)
        {
            var set = (guids ?? Enumerable.Empty<string>()).ToHashSet();
            if (set.Any(g => !Categories.TryGetValue(g ?? "", out var category) || category.OwnerGuid != ownerGuid)) throw new ApiException(404, "Unknown category.");
            return set;
        }

        private List<string> SyncSharedAccounts(List<string> guids)
        {
            if (guids.Any(g => !Accounts.ContainsKey(g ?? ""))) throw new ApiException(404, "Unknown account.");
            return guids.Distinct().ToList();
        }

        // An image named by the guid of an uploaded file (UploadImage) becomes the contact's image.
        private void SyncSetImageFiles(Contact c, string front, string rear, string logo)
        {
            foreach (var (type, file) in new[] { (IMAGETYPE.FRONT, front), (IMAGETYPE.REAR, rear), (IMAGETYPE.LOGO, logo) })
            {
                if (string.IsNullOrEmpty(file)) continue;
                c.SyncImageFiles[type] = file;
                if (PreuploadedImages.Remove(file, out var uploaded)) SetContactImage(c, type, uploaded.Bytes, file);
            }
        }

        // A change received through the sync: its modify time, when the server got it, and from which sign-in.
        private static void SyncTouch(Call call, Contact c, DateTime modified)
        {
            c.Modified = modified;
            c.SyncModified = DateTime.Now;
            c.SyncChangedBy = SyncToken(call);
            c.Data.modifyTime = c.Data.modifyTimeForDisplay = SyncTime(c.Modified);
            c.Data.syncModifyTime = SyncTime(c.SyncModified);
        }

        private Contact SyncNewContact(Call call, Account creator, Account owner, SyncContactData data)
        {
            var guid = string.IsNullOrEmpty(data.clientCreatedContactGuid) ? Guid.NewGuid().ToString() : data.clientCreatedContactGuid;
            if (Contacts.ContainsKey(guid)) throw new ApiException(422, "The contact guid is in use.");
            var categories = SyncCategoriesOf(owner.Guid, data.belongingCategories?.Select(b => b.guid));
            var shares = SyncSharedAccounts(data.shareToAccountGuids ?? new List<string>());
            var modified = string.IsNullOrEmpty(data.displayModifyTime) ? DateTime.Now : SyncParseTime(data.displayModifyTime, "displayModifyTime");
            var c = new Contact { Data = SyncCopy<SyncContactGetDataResult.Data>(data), OwnerGuid = owner.Guid, Categories = categories };
            c.SharedTo = shares.ToDictionary(g => g, g => false);
            c.Data.guid = guid;
            c.Data.ownerGuid = owner.Guid;
            c.Data.ownerName = owner.Name;
            c.Data.creatorGuid = c.Data.editorGuid = creator.Guid;
            c.Data.creatorName = c.Data.editorName = creator.Name;
            c.Data.createTime = string.IsNullOrEmpty(data.clientCreatedTime) ? SyncTime(DateTime.Now) : data.clientCreatedTime;
            SyncSetImageFiles(c, data.frontImageFileGuid, data.rearImageFileGuid, data.logoImageFileGuid);
            SyncTouch(call, c, modified);
            Contacts[guid] = c;
            return c;
        }

        // The sync's answer on a created or updated contact: its times, SHA-1s, categories and the accounts it is shared with.
        private static WebApiLib.Data SyncAnswer(Contact c) => new WebApiLib.Data
        {
            guid = c.Data.guid, creatorGuid = c.Data.creatorGuid, createTime = c.Data.createTime, deleted = c.Deleted,
            modifyTime = SyncTime(c.Modified), syncModifyTime = SyncTime(c.SyncModified),
            textSha1 = c.TextSha1, categorySha1 = c.CategorySha1, accountcanviewSha1 = c.ViewersSha1,
            frontImageSha1 = c.ImageSha1(IMAGETYPE.FRONT), rearImageSha1 = c.ImageSha1(IMAGETYPE.REAR), logoImageSha1 = c.ImageSha1(IMAGETYPE.LOGO),
            categoryGuids = c.Categories.ToList(), accountGuidsBeShared = c.SharedTo.Keys.ToList()
        };

        // The contact as GetContact reads it, with what the store holds about it filled in.
        private SyncContactGetDataResult.Data SyncFilled(Contact c)
        {
            var d = c.Data;
            d.ownerGuid = c.OwnerGuid;
            d.ownerName = Accounts.GetValueOrDefault(c.OwnerGuid)?.Name;
            d.modifyTime = SyncTime(c.Modified);
            d.syncModifyTime = SyncTime(c.SyncModified);
            d.contentSha1 = c.TextSha1;
            d.categorySha1 = c.CategorySha1;
            d.accountscanviewSha1 = c.ViewersSha1;
            d.belongCategories = c.Categories.Where(Categories.ContainsKey).Select(g => Categories[g]).Select(x => new SyncContactGetDataResult.BelongCategory
            {
                guid = x.Guid, name = x.Name, categoryType = x.Type.ToString(), updateTime = SyncTime(x.UpdateTime)
            }).ToList();
            d.beSharedAccounts = c.SharedTo.Keys.Where(Accounts.ContainsKey).Select(g => Accounts[g]).Select(a => new SyncContactGetDataResult.BeSharedAccount
            {
                guid = a.Guid, name = a.Name, email = a.Email, status = a.Status
            }).ToList();
            d.images = Enum.GetValues<IMAGETYPE>().Where(t => c.Images.ContainsKey(t) || c.SyncImageFiles.ContainsKey(t)).Select(t => new SyncContactGetDataResult.Image
            {
                type = t.ToString(), sha1 = c.ImageSha1(t),
                guid = c.SyncImageFiles.GetValueOrDefault(t) ?? d.images?.FirstOrDefault(i => i.type == t.ToString())?.guid
            }).ToList();
            return d;
        }
    }

    public partial class Account
    {
        // The account's first sync, its last finished one, and the sign-ins (tokens) with a sync started and not yet done.
        public DateTime? FirstSync, LastSync;
        public HashSet<string> SyncingTokens = new HashSet<string>();
    }

    public partial class Contact
    {
        // When the server received the contact's last change, and the sign-in (token) that sent it through the sync.
        public DateTime SyncModified = DateTime.Now;
        public string SyncChangedBy;
        // The pre-uploaded image files the sync named, by type.
        public Dictionary<IMAGETYPE, string> SyncImageFiles = new Dictionary<IMAGETYPE, string>();

        // The contact's last change, from the sync or from any other call.
        public DateTime LastChange => Modified > SyncModified ? Modified : SyncModified;

        public string TextSha1 => Store.SyncSha1(JsonConvert.SerializeObject(
            Store.SyncTextFields.ToDictionary(f => f, f => typeof(SyncContactGetDataResult.Data).GetProperty(f).GetValue(Data))));

        public string CategorySha1 => Store.SyncSha1(string.Join(",", Categories.OrderBy(g => g, StringComparer.Ordinal)));

        public string ViewersSha1 => Store.SyncSha1(string.Join(",", SharedTo.Keys.OrderBy(g => g, StringComparer.Ordinal)));

        public string ImageSha1(IMAGETYPE type) =>
            Images.TryGetValue(type, out var bytes) ? System.Convert.ToHexString(SHA1.HashData(bytes)).ToLowerInvariant() : null;
    }
}
