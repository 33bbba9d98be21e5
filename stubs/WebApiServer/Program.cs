// The business-card server's stand-in: starts the in-memory replacement of the real server.
namespace WebApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            StubServer.Create(args).Run();
        }
    }
}
