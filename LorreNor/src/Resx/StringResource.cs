/*
 * Holds one localized string under a fixed key and notifies bindings whenever its text is
 * replaced.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LorreNor.Resx
{
    public class StringResource : INotifyPropertyChanged
    {
		private string value;
		public event PropertyChangedEventHandler PropertyChanged;
		public StringResource(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value
		{ 
			get { return value;}
			set
			{
				// The event fires on every assignment, even when the text is unchanged. The
				// constructor's assignment fires it before anyone can have subscribed.
				this.value = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
