/*
 * Request body naming a new category, its owner and parent.
 */
namespace WebApiLib
{
    public class CreateCategoryVo
    {
        public string name { get; set; }

        public string ownerAccountGuid { get; set; }

        public string parentCategoryGuid { get; set; }

    }
}
