/*
 * Request body with a category path and an owner account guid.
 */
namespace WebApiLib
{
    public class CreateWithLayersVo
    {
        public string categoryPath { get; set; }

        public string ownerAccountGuid { get; set; }
    }
}
