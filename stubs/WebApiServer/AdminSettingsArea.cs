// The business-card server's stand-in: admin settings (AdminUserSettingsService).
using System.Net;
using Newtonsoft.Json;
using WebApiLib;

namespace WebApiServer
{
    public partial class Store
    {
        // The IP addresses allowed to call the server, by guid, and whether the list is to be enforced (it is kept, not enforced).
        public readonly Dictionary<string, CreateIpAllowedInfoVo> IpAllowedInfos = new Dictionary<string, CreateIpAllowedInfoVo>();
        public bool IpNeedToConstraint;

        public void MapAdminSettings(WebApplication app)
        {
            app.Map(this, "/api/admin/setting/get_share_rule", call =>
            {
                call.Admin.ToString();
                return Api.Ok(Settings["GlobalShareRule"]);
            });
            app.Map(this, "/api/admin/setting/get_ip_allowed_infos", call =>
            {
                call.Admin.ToString();
                return Api.Ok(JsonConvert.SerializeObject(IpAllowedInfos.Values));
            });
            app.Map(this, "/api/admin/setting/get_ip_allowed_info", call =>
            {
                call.Admin.ToString();
                return Api.Ok(JsonConvert.SerializeObject(IpAllowedInfo(call.Required("guid"))));
            });
            app.Map(this, "/api/admin/setting/create_ip_allowed_info", call =>
            {
                call.Admin.ToString();
                var info = CheckIpAllowedInfo(call.Json<CreateIpAllowedInfoVo>());
                info.guid = Guid.NewGuid().ToString();
                IpAllowedInfos[info.guid] = info;
                return Api.Ok(info.guid);
            });
            app.Map(this, "/api/admin/setting/update_ip_allowed_info", call =>
            {
                call.Admin.ToString();
                var info = call.Json<CreateIpAllowedInfoVo>();
                if (string.IsNullOrEmpty(info.guid)) throw new ApiException(422, "Parameter guid is required.");
                IpAllowedInfo(info.guid);
                IpAllowedInfos[info.guid] = CheckIpAllowedInfo(info);
                return Api.Ok(info.guid);
            });
            app.Map(this, "/api/admin/setting/delete_ip_allowed_info", call =>
            {
                call.Admin.ToString();
                var guid = IpAllowedInfo(call.Required("guid")).guid;
                IpAllowedInfos.Remove(guid);
                return Api.Ok(guid);
            });
            app.Map(this, "/api/admin/setting/get_ip_need_to_constraint", call =>
            {
                call.Admin.ToString();
                return Api.Ok(IpNeedToConstraint ? "true" : "false");
            });
            app.Map(this, "/api/admin/setting/update_ip_need_to_constraint", call =>
            {
                call.Admin.ToString();
                if (!bool.TryParse(call.Required("ipNeedToConstraint"), out var value)) throw new ApiException(422, "ipNeedToConstraint must be true or false.");
                IpNeedToConstraint = value;
                return Api.Ok(value ? "true" : "false");
            });
        }

        private CreateIpAllowedInfoVo IpAllowedInfo(string guid) =>
            IpAllowedInfos.TryGetValue(guid, out var info) ? info : throw new ApiException(404, "No allowed IP entry " + guid + ".");

        // ipBegin is required, ipEnd defaults to it; both must be IP addresses.
        private static CreateIpAllowedInfoVo CheckIpAllowedInfo(CreateIpAllowedInfoVo info)
        {
            if (string.IsNullOrEmpty(info.ipBegin)) throw new ApiException(422, "Parameter ipBegin is required.");
            if (string.IsNullOrEmpty(info.ipEnd)) info.ipEnd = info.ipBegin;
            if (!IPAddress.TryParse(info.ipBegin, out _) || !IPAddress.TryParse(info.ipEnd, out _)) throw new ApiException(422, "ipBegin and ipEnd must be IP addresses.");
            return info;
        }
    }
}
