namespace WebApiLib
{
    // POST /api/contact/private/get_uncorrected_list: the service sends no body,
    // the list is the one of the X-Auth-Token's account; so nothing to carry.
    public class ContactGetByAccountData
    {
    }

    // 名片清單 (data, totalCount, totalPages), 同 ContactSimpleInfo
    public class ContactGetByAccountDataResult : ContactSimpleInfo
    {
    }
}
