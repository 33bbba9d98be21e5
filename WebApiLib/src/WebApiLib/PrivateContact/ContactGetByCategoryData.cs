namespace WebApiLib
{
    // POST /api/contact/private/get_by_category, JSON body
    public class ContactGetByCategoryData
    {
        public string categoryGuid { get; set; }                                //類別Guid
        public GetContactsSharedByCategoryVo.PageInfo pageInfo { get; set; }   //分頁 (pageIndex 從0開始)
    }

    // 名片清單 (data, totalCount, totalPages), 同 ContactSimpleInfo
    public class ContactGetByCategoryDataResult : ContactSimpleInfo
    {
    }
}
