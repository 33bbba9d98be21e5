/*
 * Request body holding an ordered list of strings for toggled categories.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class SetOrderForToggledCategoriesVo
    {
        public List<string> list { get; set; }
    }
}
