// The business-card server's stand-in: the keyword and advanced searches (NormalSearch, AdvancedSearchService).
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        public void MapSearch(WebApplication app)
        {
            // The keyword (an empty one: every contact) over the caller's own contacts and those shared with it; page from 0.
            app.Map(this, WebApiUrl.normal_search.SearchPublicContactbyKeywordSorted, call =>
            {
                var caller = call.Account;
                var keyword = call.Param("keyWord") ?? "";
                var field = ParsedEnum<ContactsimpleinfoSortField>(call.Required("contactsimpleinfoSortField"), "contactsimpleinfoSortField");
                var direction = ParsedEnum<SortDirection>(call.Required("sortDirection"), "sortDirection");
                Func<ContactSimpleInfo.Datum, string> key = field == ContactsimpleinfoSortField.fullname ? d => d.fullname
                    : field == ContactsimpleinfoSortField.company ? d => d.company : d => d.createdTime;
                var rows = Contacts.Values.Where(c => !c.Deleted && (c.OwnerGuid == caller.Guid || c.SharedTo.ContainsKey(caller.Guid)))
                    .Where(c => string.IsNullOrWhiteSpace(keyword) || SearchFields(c).SelectMany(f => f).Any(v => Holds(v, keyword)))
                    .Select(c => SearchRow(caller, c));
                rows = direction == SortDirection.ASC ? rows.OrderBy(key, StringComparer.OrdinalIgnoreCase) : rows.OrderByDescending(key, StringComparer.OrdinalIgnoreCase);
                var data = PageOf(rows.ToList(), PageNumber(call, "page"), PageNumber(call, "pageSize"), out var total, out var pages);
                return JsonConvert.DeserializeObject<SearchPublicContactbyKeywordSortedResult>(JsonConvert.SerializeObject(
                    new { errorCode = 200, message = "success", totalCount = total, totalPages = pages, data }));
            });
            // Every condition given must be held by the contact (a part of one of its values, case aside); over the caller's own contacts.
            app.Map(this, "/api/search/advanced/search_contact", call =>
            {
                var caller = call.Account;
                var vo = call.Json<SearchContactVo>();
                var category = string.IsNullOrEmpty(vo.categoryGuid) ? null : OwnedCategory(caller.Guid, vo.categoryGuid);
                var wanted = new[] { vo.fullname, vo.company, vo.department, vo.jobTitle, vo.email, vo.phone, vo.address };
                var rows = LiveContacts(caller).Where(c => category == null || c.Categories.Contains(category.Guid))
                    .Where(c => SearchFields(c).Zip(wanted).All(x => string.IsNullOrWhiteSpace(x.Second) || x.First.Any(v => Holds(v, x.Second))))
                    .Select(c => SearchRow(caller, c)).ToList();
                if (vo.pageIndex < 0 || vo.numberPerPage < 0) throw new ApiException(422, "pageIndex and numberPerPage can't be negative.");
                var result = new SearchContactResult { errorCode = 200, message = "success" };
                result.data = PageOf(rows, vo.pageIndex, vo.numberPerPage, out var total, out var pages);
                result.totalCount = total;
                result.totalPages = pages;
                return result;
            });
        }

        private static int PageNumber(Call call, string name)
        {
            if (!int.TryParse(call.Required(name), out var number) || number < 0) throw new ApiException(422, name + " must be a number from 0.");
            return number;
        }

        private static bool Holds(string value, string part) => value != null && value.Contains(part.Trim(), StringComparison.OrdinalIgnoreCase);

        // The values searched, in the order of SearchContactVo's conditions: full names, companies, departments, job titles, emails, phones, addresses.
        private static IEnumerable<string>[] SearchFields(Contact c)
        {
            var d = c.Data;
            var jobs = d.jobinfos ?? new List<SyncContactGetDataResult.Jobinfo>();
            return new[]
            {
                (d.names ?? new List<SyncContactGetDataResult.Name>()).Select(n => string.Join(" ", new[] { n.firstName, n.middleName, n.lastName }.Where(s => !string.IsNullOrEmpty(s)))),
                jobs.Select(j => j.companyName), jobs.Select(j => j.department), jobs.Select(j => j.jobTitle),
                (d.emails ?? new List<SyncContactGetDataResult.Email>()).Select(e => e.value),
                (d.phones ?? new List<SyncContactGetDataResult.Phone>()).Select(p => p.value),
                (d.addresses ?? new List<SyncContactGetDataResult.Address>()).Select(a => string.Join(" ", new[] { a.street, a.city, a.state, a.zip, a.countryName }.Where(s => !string.IsNullOrEmpty(s))))
            };
        }

        // A found contact's row; a contact shared with the caller says whether the caller has downloaded it.
        private ContactSimpleInfo.Datum SearchRow(Account caller, Contact c)
        {
            var row = PrivateSimpleInfo(c);
            row.isdownloadedtoprivate = c.SharedTo.TryGetValue(caller.Guid, out var downloaded) && downloaded;
            return row;
        }
    }
}
