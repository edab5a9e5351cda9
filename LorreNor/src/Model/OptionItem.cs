/*
 * Holds a string key and value, plus an object of any type in BindingItem.
 */
namespace LorreNor.Model
{
    public class OptionItem
    {
        public string Value
        {
            get;set;
        }

        public string Key
        {
            get;set;
        }

        public object BindingItem
        {
            get;set;
        }
    }
}
