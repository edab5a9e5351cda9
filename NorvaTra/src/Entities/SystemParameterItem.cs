/*
 * Data holder for one system parameter's type, name, value, value type and memo. oldItem can hold
 * another SystemParameterItem alongside it.
 */
namespace NorvaTra.Entities
{
    public class SystemParameterItem
    {
        public string ParamType { get; set; }

        public string ParamName { get; set; }

        public string ParamValue { get; set; }
        public string ParamValueType { get; set; }

        public string ParamMemo { get; set; }

        public SystemParameterItem oldItem { get; set; }

    }
}
