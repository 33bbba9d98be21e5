using System.Collections.Generic;

namespace WebApiLib
{
    // POST /api/notice/get_notice_list, form body: notifyCategory, noticeReadStatus
    public class GetNoticeList
    {
        public List<Datum> data { get; set; }
        public string message { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }

        public class Datum
        {
            public string guid { get; set; }                            //通知Guid
            public NotifyCategory notifyCategory { get; set; }          //通知類別
            public string sender { get; set; }                          //發送者名稱
            public string content { get; set; }                         //內容
            public string createTime { get; set; }                      //建立時間
            public NoticeReadStatus noticeReadStatus { get; set; }      //READ / UNREAD
        }
    }

    // POST /api/notice/get_notice_list_pageable, form body:
    // notifyCategory, noticeReadStatus, page (from 0), pageSize, noticeSortField (lower case), sortDirection
    public class GetListPageable
    {
        public List<GetNoticeList.Datum> data { get; set; }   //該頁的通知
        public string message { get; set; }
        public int totalCount { get; set; }
        public int totalPages { get; set; }
        public int errorCode { get; set; }
        public string exceptionMessage { get; set; }
    }
}
