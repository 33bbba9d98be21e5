// The business-card server's stand-in: how every path reads its request and writes its answer, as the library's services do.
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;

namespace WebApiServer
{
    public class ApiException : Exception
    {
        public readonly int Code;

        public ApiException(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    // One request: its query, its body (JSON, a form body under any content type, or multipart) and its account.
    public class Call
    {
        public readonly HttpContext Context;
        public readonly Store Store;
        public readonly string Body;
        public readonly IFormCollection Multipart;
        // The body's bytes as sent (for a multipart body read as the server reads it, up to its closing marker).
        public byte[] RawBody;
        private readonly Dictionary<string, StringValues> form;

        public Call(HttpContext context, Store store, string body, IFormCollection multipart)
        {
            Context = context;
            Store = store;
            Body = body;
            Multipart = multipart;
            form = multipart == null && !body.TrimStart().StartsWith("{") && !body.TrimStart().StartsWith("[")
                ? QueryHelpers.ParseQuery(body) : new Dictionary<string, StringValues>();
        }

        public Account Account => Store.Authorize(Context);

        public Account Admin => Store.AuthorizeAdmin(Context);

        // A parameter from the query string, the form body or the multipart fields; null when absent.
        public string Param(string name)
        {
            if (Context.Request.Query.TryGetValue(name, out var query)) return query.ToString();
            if (form.TryGetValue(name, out var value)) return value.ToString();
            if (Multipart != null && Multipart.TryGetValue(name, out var field)) return field.ToString();
            return null;
        }

        // A parameter that must be given: 422 when it is missing or empty.
        public string Required(string name)
        {
            var value = Param(name);
            if (string.IsNullOrEmpty(value)) throw new ApiException(422, "Parameter " + name + " is required.");
            return value;
        }

        public T Json<T>()
        {
            var value = string.IsNullOrWhiteSpace(Body) ? default : JsonConvert.DeserializeObject<T>(Body);
            if (value == null) throw new ApiException(422, "A JSON body is required.");
            return value;
        }
    }

    public static class Api
    {
        // Serves the path on GET and POST; the store is locked for the call; an ApiException becomes its failure answer.
        public static void Map(this WebApplication app, Store store, string path, Func<Call, object> handler)
        {
            app.MapMethods(path, new[] { "GET", "POST" }, async (HttpContext ctx) =>
            {
                ctx.Request.EnableBuffering();
                var raw = new MemoryStream();
                await ctx.Request.Body.CopyToAsync(raw);
                ctx.Request.Body.Position = 0;
                string body = new StreamReader(new MemoryStream(raw.ToArray())).ReadToEnd();
                IFormCollection multipart = ctx.Request.HasFormContentType && ctx.Request.ContentType.StartsWith("multipart/")
                    ? await ctx.Request.ReadFormAsync() : null;
                object answer;
                int status = 200;
                try
                {
                    lock (store)
                    {
                        answer = handler(new Call(ctx, store, body, multipart) { RawBody = raw.ToArray() });
                    }
                }
                catch (ApiException ex)
                {
                    status = ex.Code;
                    answer = Fail(ex.Code, ex.Message);
                }
                return Results.Content(JsonConvert.SerializeObject(answer), "application/json", System.Text.Encoding.UTF8, status);
            });
        }

        // The success answer in the shape of the library's result classes.
        public static object Ok(object data) => new { errorCode = 200, message = "success", data };

        public static object Fail(int code, string message) => new { errorCode = code, message, exceptionMessage = message, data = (object)null };
    }
}
