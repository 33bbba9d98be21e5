/*
 * Only stores the base URL given at construction and sends no requests.
 */
namespace WebApiLib
{
    class CategoryService
    {
        private string strURL;

        public CategoryService(string strURL)
        {
            this.strURL = strURL;
        }
    }
}
