/*
 * Request body listing strings, with a flag to set or clear toggled.
 */
using System.Collections.Generic;

namespace WebApiLib
{
    public class ToggleCategoriesVo
    {
        public List<string> list { get; set; }

        public bool setAsToggled { get; set; }
    }
}
