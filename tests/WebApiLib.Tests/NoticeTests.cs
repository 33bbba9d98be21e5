/*
 * Tests the shared-contact notices against the shared in-process server. The Share helper makes
 * the sender create a contact and send one notice about it to one receiver; each test then reads
 * the receiver's notices through the list, paged-list, content and unviewed-count calls. The
 * expected values depend on the order of the Share calls, because paging, sorting and the unviewed
 * count all follow creation time. Refused calls are checked by RetCode.
 */
namespace WebApiLib.Tests
{
    [Collection("server")]
    public class NoticeTests
    {
        private readonly ServerFixture server;

        public NoticeTests(ServerFixture server)
        {
            this.server = server;
        }

        // The sender shares a new contact of its own (first name given) with the receiver.
        private void Share(string senderToken, string receiverGuid, string first)
        {
            // The contact has only a first name, which the tests then find inside the notice
            // content.
            var card = new ContactWithPreuploadImageData { names = new List<SyncContactData.Name> { new SyncContactData.Name { firstName = first } } };
            Assert.True(server.Api.CreateContact(senderToken, card, out var contact).Success);
            // One receiver and one contact per notice, so each Share call adds exactly one notice.
            var notice = new Send_contacts_shared_notice { accountGuids = new List<string> { receiverGuid }, contactGuids = new List<string> { contact.data } };
            Assert.True(server.Api.Send_contacts_shared_notice(senderToken, notice, out _).Success);
        }

        [Fact]
        public void A_shared_contacts_notice_is_sent_and_read()
        {
            var (sender, _) = server.NewUser("Sender");
            var (receiver, receiverGuid) = server.NewUser();
            var api = server.Api;
            Share(sender, receiverGuid, "Hana");

            Assert.True(api.GetNoticeList(receiver, NotifyCategory.CONTACTS_SHARED, NoticeReadStatus.UNREAD, out var list).Success);
            // Single also asserts there is exactly one unread notice.
            var notice = list.data.Single();
            // The sender field holds the name the sending account was created with.
            Assert.Equal("Sender", notice.sender);
            Assert.Equal(NotifyCategory.CONTACTS_SHARED, notice.notifyCategory);
            Assert.True(api.GetNoticeContent(receiver, notice.guid, out var content).Success);
            Assert.Contains("Hana", content.data);
            // After its content was fetched the notice moves to READ, and it is the same guid.
            Assert.True(api.GetNoticeList(receiver, NotifyCategory.ALL, NoticeReadStatus.READ, out list).Success);
            Assert.Equal(notice.guid, list.data.Single().guid);
            Assert.True(api.GetNoticeList(sender, NotifyCategory.ALL, NoticeReadStatus.ALL, out list).Success);
            // The sender gets no notice of its own sending.
            Assert.Empty(list.data);
        }

        [Fact]
        public void Notices_are_paged_and_sorted_by_the_field_and_direction_asked()
        {
            var (zed, _) = server.NewUser("Zed");
            var (abe, _) = server.NewUser("Abe");
            var (receiver, receiverGuid) = server.NewUser();
            Share(zed, receiverGuid, "One");
            Share(abe, receiverGuid, "Two");
            Share(zed, receiverGuid, "Three");
            var api = server.Api;

            // Page 0, two per page, newest first: the notices "Three" and "Two" out of three.
            Assert.True(api.GetNoticeListPageable(receiver, NotifyCategory.ALL, NoticeReadStatus.ALL, 0, 2, NoticeSortField.CreateTime, SortDirection.DESC, out var page).Success);
            Assert.Equal(3, page.totalCount);
            // Three notices at two per page round up to 2 pages.
            Assert.Equal(2, page.totalPages);
            // Takes the text after ": " in the content as the contact's first name.
            Assert.Equal(new[] { "Three", "Two" }, page.data.Select(n => n.content.Split(": ")[1]));
            // Sorted by sender ascending the order is Abe ("Two"), Zed ("One"), Zed ("Three");
            // page 1 of size 2 holds only the third, Zed's "Three".
            Assert.True(api.GetNoticeListPageable(receiver, NotifyCategory.ALL, NoticeReadStatus.ALL, 1, 2, NoticeSortField.Sender, SortDirection.ASC, out page).Success);
            Assert.Equal("Zed", page.data.Single().sender);
            Assert.Contains("Three", page.data.Single().content);
            // A page size of 0 is refused with 422.
            Assert.Equal(422, api.GetNoticeListPageable(receiver, NotifyCategory.ALL, NoticeReadStatus.ALL, 0, 0, NoticeSortField.Sender, SortDirection.ASC, out _).RetCode);
        }

        [Fact]
        public void Notices_seen_by_SetLastNoticeViewed_are_no_longer_unviewed()
        {
            var (sender, _) = server.NewUser();
            var (receiver, receiverGuid) = server.NewUser();
            var api = server.Api;
            Share(sender, receiverGuid, "Ida");
            Share(sender, receiverGuid, "Jon");
            Assert.True(api.GetUnviewedNoticeCount(receiver, NotifyCategory.ALL, out var count).Success);
            // The count is a string, and both unseen notices are counted.
            Assert.Equal("2", count.data);
            Assert.True(api.SetLastNoticeViewed(receiver, out _).Success);
            // After SetLastNoticeViewed the CONTACTS_SHARED count drops to "0".
            Assert.True(api.GetUnviewedNoticeCount(receiver, NotifyCategory.CONTACTS_SHARED, out count).Success);
            Assert.Equal("0", count.data);
            // A notice that comes after the viewed mark counts as unviewed again.
            Share(sender, receiverGuid, "Kim");
            Assert.True(api.GetUnviewedNoticeCount(receiver, NotifyCategory.ALL, out count).Success);
            Assert.Equal("1", count.data);
            Assert.True(api.GetUnviewedNoticeCount(receiver, NotifyCategory.SYSTEM, out count).Success);
            // Only shares were sent, so the SYSTEM category stays at "0".
            Assert.Equal("0", count.data);
        }

        [Fact]
        public void Notices_go_only_to_known_accounts_about_the_sender_s_own_contacts_and_are_read_only_by_their_receiver()
        {
            var (sender, senderGuid) = server.NewUser();
            var (receiver, receiverGuid) = server.NewUser();
            var api = server.Api;
            // An empty card owned by the receiver; the sender does not own it.
            Assert.True(api.CreateContact(receiver, new ContactWithPreuploadImageData(), out var notOwn).Success);
            var toUnknown = new Send_contacts_shared_notice { accountGuids = new List<string> { "unknown" }, contactGuids = new List<string> { notOwn.data } };
            // An unknown receiver guid gets 404.
            Assert.Equal(404, api.Send_contacts_shared_notice(receiver, toUnknown, out _).RetCode);
            var aboutOthers = new Send_contacts_shared_notice { accountGuids = new List<string> { receiverGuid }, contactGuids = new List<string> { notOwn.data } };
            // The sender names a contact it does not own and gets 404.
            Assert.Equal(404, api.Send_contacts_shared_notice(sender, aboutOthers, out _).RetCode);
            // With no account guids at all the request is refused with 422.
            Assert.Equal(422, api.Send_contacts_shared_notice(sender, new Send_contacts_shared_notice { contactGuids = new List<string> { notOwn.data } }, out _).RetCode);

            // The roles swap, so the notice now belongs to the original sender.
            Share(receiver, senderGuid, "Lea");
            Assert.True(api.GetNoticeList(sender, NotifyCategory.ALL, NoticeReadStatus.ALL, out var list).Success);
            // The account that sent the notice cannot read its content and gets 404.
            Assert.Equal(404, api.GetNoticeContent(receiver, list.data.Single().guid, out _).RetCode);
        }
    }
}
