/*
 * Carries a service's name, its message and an integer status code as plain properties.
 */
namespace webapilib
{
    public class ServiceResultStatus
    {
        public string ServiceName { get; set; }
        public string ServiceMessage { get; set; }
        public int ServiceStatus { get; set; }
    }
}
