/*
 * Base for view models. Properties stored through SetObservableProperty notify bound views by
 * name. OnPropertyChanged lets a subclass announce computed properties, and an empty name means
 * all of them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Plugin.XControlLib
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets the field and raises PropertyChanged with the caller's name, only when the value
        /// changes.
        /// </summary>
        protected bool SetObservableProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            // Uses the type's Equals, so an equal value is a no-op and raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
