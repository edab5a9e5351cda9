/*
 * Holds one tracked object for display in a list: its identifiers, class, type, last reported
 * position and speed, and an image. Only IsSelected raises a change notification; the other
 * properties are plain auto-properties and raise none when changed.
 */
using System;

using Plugin.XControlLib;
using Xamarin.Forms;
using Plugin.XControlLib.Helper;
namespace LorreNor.ViewModel
{
    public class MovingObjectViewModel: BaseViewModel
    {        
        private bool _isSelected;

        public int ID { set;get; }
        public String InerID { set; get; }
        public String ObjCode { set; get; }
        public int UserClassID { set; get; }
        public String ClassName { set; get; }
        public String ClassTree { set; get; }
        public String ObjName { set; get; }
        public int ObjType { set; get; }
        public DateTime? LastCoordUpdate { set; get; }
        public double? LastLng { set; get; }
        public double? LastLat { set; get; }
        public double? LastSpeed { set; get; }
        public bool IsSelected { set {SetObservableProperty(ref _isSelected, value); } get {return _isSelected; } }
        public ImageSource Image { set; get; }
        public MovingObjectViewModel() {}
    }
}
