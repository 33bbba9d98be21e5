/*
 * Enumerations shared by the request and reply classes. Where a member is sent with ToString, as
 * IMAGETYPE is in MyCardService, its name is the value on the wire, so renaming a member changes
 * what the server receives.
 */
namespace WebApiLib
{
    // 名片檢查動作 (ContactCheckVo)
    public enum ACTION
    {
        ADD,
        MODIFY,
        DELETE
    }

    // 同步時用戶端應執行的動作
    public enum SYNCACTION
    {
        NONE,
        UPLOAD,
        DOWNLOAD,
        DELETE_LOCAL,
        DELETE_SERVER
    }

    // 類型(1.短文字 2.長文字 3.blob 4.整數 5.下拉單選 6.下拉複選)
    public enum CUSTOMFIELDTYPE
    {
        /// <summary>
        /// The explicit values 1 to 6 match the numbering in the comment above, while the other
        /// enums start at 0.
        /// </summary>
        SHORT_TEXT = 1,
        LONG_TEXT = 2,
        BLOB = 3,
        INTEGER = 4,
        SINGLE_PICKLIST = 5,
        MULTI_PICKLIST = 6
    }

    public enum CUSTOMFIELDCATEGORY
    {
        CONTACT,
        COMPANY
    }

    public enum CONTACTSERVEREXPORTMODE
    {
        AUTO_SYNC_CONTACT,
        MANUAL_EXPORT
    }

    public enum SORTINGORDER
    {
        FIRST_NAME,
        LAST_NAME,
        COMPANY,
        CREATE_TIME
    }

    public enum SURPORTCRM
    {
        NONE,
        SALESFORCE,
        SUGAR_CRM
    }

    public enum BehaviorType
    {
        ADD,
        SET
    }

    public enum CATEGORYTYPE
    {
        NORMAL,
        SHARED,
        SECRETARY
    }

    public enum fieldOrderBy
    {
        CREATE_TIME,
        FULL_NAME,
        COMPANY
    }

    public enum NotifyCategory
    {
        ALL,
        CONTACTS_SHARED,
        SYSTEM
    }

    public enum NoticeReadStatus
    {
        ALL,
        READ,
        UNREAD
    }

    public enum NoticeSortField
    {
        /// <summary>
        /// The pageable notice request sends this field in lower case, as the GetListPageable
        /// comment states.
        /// </summary>
        CreateTime,
        Sender
    }

    public enum SortDirection
    {
        ASC,
        DESC
    }

    public enum SALESFORCETARGET
    {
        CONTACT,
        LEAD
    }

    public enum ContactsimpleinfoSortField
    {
        fullname,
        company,
        createdTime
    }

    public enum QCSecurityType
    {
        NONE,
        EMAIL,
        SECURITY_QUESTION
    }

    /// <summary>
    /// Sent by name as the imageType query value of /api/my_card/get_image.
    /// </summary>
    public enum IMAGETYPE
    {
        FRONT,
        REAR,
        LOGO
    }
}
