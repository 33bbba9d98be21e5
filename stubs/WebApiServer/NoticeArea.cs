// The business-card server's stand-in: notices (PrivateContactService, notice part).
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // Every notice sent, oldest first.
        public readonly List<Notice> Notices = new List<Notice>();

        public void MapNotices(WebApplication app)
        {
            app.Map(this, "/api/notice/send_contacts_shared_notice", call =>
            {
                var sender = call.Account;
                var vo = call.Json<Send_contacts_shared_notice>();
                if (vo.accountGuids == null || vo.accountGuids.Count == 0) throw new ApiException(422, "accountGuids is required.");
                var names = OwnContacts(sender, vo.contactGuids).Select(c => PrivateSimpleInfo(c).fullname).ToList();
                var receivers = vo.accountGuids.Distinct().Select(g => Accounts.TryGetValue(g, out var a) ? a : throw new ApiException(404, "No account " + g + ".")).ToList();
                foreach (var receiver in receivers)
                {
                    Notices.Add(new Notice
                    {
                        Order = Notices.Count, AccountGuid = receiver.Guid, Category = NotifyCategory.CONTACTS_SHARED, Sender = sender.Name,
                        Content = sender.Name + " shared " + names.Count + " contact(s) with you: " + string.Join(", ", names)
                    });
                }
                return Api.Ok(receivers.Count.ToString());
            });
            app.Map(this, "/api/notice/get_notice_list", call => Api.Ok(NoticesOf(call).OrderByDescending(n => n.Order).Select(n => n.Datum()).ToList()));
            app.Map(this, "/api/notice/get_notice_list_pageable", call =>
            {
                var notices = NoticesOf(call);
                if (!int.TryParse(call.Required("page"), out var page) || page < 0 || !int.TryParse(call.Required("pageSize"), out var size) || size <= 0)
                    throw new ApiException(422, "page (from 0) and pageSize (above 0) must be numbers.");
                var field = ParsedEnum<NoticeSortField>(call.Required("noticeSortField"), "noticeSortField");
                bool ascending = ParsedEnum<SortDirection>(call.Required("sortDirection"), "sortDirection") == SortDirection.ASC;
                Func<Notice, string> key = field == NoticeSortField.Sender ? n => n.Sender : n => "";
                var sorted = ascending ? notices.OrderBy(key, StringComparer.OrdinalIgnoreCase).ThenBy(n => n.Order)
                    : notices.OrderByDescending(key, StringComparer.OrdinalIgnoreCase).ThenByDescending(n => n.Order);
                var result = new GetListPageable { errorCode = 200, message = "success" };
                result.data = PageOf(sorted.Select(n => n.Datum()).ToList(), page, size, out var total, out var pages);
                result.totalCount = total;
                result.totalPages = pages;
                return result;
            });
            // Reading a notice's content marks it read.
            app.Map(this, "/api/notice/get_notice_content", call =>
            {
                var account = call.Account;
                var guid = call.Required("noticeGuid");
                var notice = Notices.FirstOrDefault(n => n.Guid == guid && n.AccountGuid == account.Guid) ?? throw new ApiException(404, "No notice " + guid + ".");
                notice.Read = true;
                return Api.Ok(notice.Content);
            });
            app.Map(this, "/api/notice/get_unviewed_notice_count", call =>
            {
                var account = call.Account;
                var category = ParsedEnum<NotifyCategory>(call.Required("notifyCategory"), "notifyCategory");
                return Api.Ok(Notices.Count(n => n.AccountGuid == account.Guid && !n.Viewed && (category == NotifyCategory.ALL || n.Category == category)).ToString());
            });
            // The account has seen every notice it has so far: none of them counts as unviewed any more.
            app.Map(this, "/api/notice/set_last_notice_viewed", call =>
            {
                var account = call.Account;
                var seen = Notices.Where(n => n.AccountGuid == account.Guid && !n.Viewed).ToList();
                seen.ForEach(n => n.Viewed = true);
                return Api.Ok(seen.Count.ToString());
            });
        }

        // The signed-in account's notices of the call's notifyCategory and noticeReadStatus (ALL: any), oldest first.
        private List<Notice> NoticesOf(Call call)
        {
            var account = call.Account;
            var category = ParsedEnum<NotifyCategory>(call.Required("notifyCategory"), "notifyCategory");
            var status = ParsedEnum<NoticeReadStatus>(call.Required("noticeReadStatus"), "noticeReadStatus");
            return Notices.Where(n => n.AccountGuid == account.Guid && (category == NotifyCategory.ALL || n.Category == category)
                && (status == NoticeReadStatus.ALL || (status == NoticeReadStatus.READ) == n.Read)).ToList();
        }
    }

    // A notice to an account; Order is its place among all notices, so sorting by creation time never ties.
    public class Notice
    {
        public string Guid = System.Guid.NewGuid().ToString();
        public string AccountGuid, Sender, Content;
        public NotifyCategory Category;
        public DateTime Created = DateTime.Now;
        public int Order;
        public bool Read, Viewed;

        public GetNoticeList.Datum Datum() => new GetNoticeList.Datum
        {
            guid = Guid, notifyCategory = Category, sender = Sender, content = Content, createTime = Store.Time(Created),
            noticeReadStatus = Read ? NoticeReadStatus.READ : NoticeReadStatus.UNREAD
        };
    }
}
