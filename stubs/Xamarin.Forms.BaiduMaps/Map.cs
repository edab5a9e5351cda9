// Stand-in for the Xamarin.Forms.BaiduMaps package (not served here): a map view that keeps its
// pins, polylines, centre and zoom, projects coordinates to screen points in Web Mercator, and a
// location service that reports the phone's position. Nothing is drawn: the device stand-in lists
// what the map holds.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.BaiduMaps;

[assembly: Dependency(typeof(MapManager))]
[assembly: Dependency(typeof(OfflineMap))]
[assembly: Dependency(typeof(CalculateUtils))]

namespace Xamarin.Forms.BaiduMaps
{
    public enum CoordType
    {
        BD09LL,
        GCJ02,
    }

    public struct Coordinate
    {
        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString()
        {
            return FormattableString.Invariant($"{Latitude:0.######},{Longitude:0.######}");
        }
    }

    public interface IMapManager
    {
        CoordType CoordinateType { get; set; }
    }

    class MapManager : IMapManager
    {
        /// <summary>
        /// Only stored here, and nothing in this stub converts coordinates by it; in the package it
        /// chooses which coordinate system the Baidu SDK takes and returns.
        /// </summary>
        public CoordType CoordinateType { get; set; } = CoordType.BD09LL;
    }

    public class OfflineMapRecord
    {
        public string CityName { get; set; }
    }

    /// <summary>Offline maps: none can be downloaded on the phone played here, so every list is empty.</summary>
    public interface IOfflineMap
    {
        event EventHandler<EventArgs> HasUpdate;
        event EventHandler<EventArgs> Downloading;
        IList<OfflineMapRecord> HotList { get; }
        IList<OfflineMapRecord> AllList { get; }
        IList<OfflineMapRecord> Current { get; }
    }

    class OfflineMap : IOfflineMap
    {
        public event EventHandler<EventArgs> HasUpdate { add { } remove { } }
        public event EventHandler<EventArgs> Downloading { add { } remove { } }
        public IList<OfflineMapRecord> HotList { get; } = new List<OfflineMapRecord>();
        public IList<OfflineMapRecord> AllList { get; } = new List<OfflineMapRecord>();
        public IList<OfflineMapRecord> Current { get; } = new List<OfflineMapRecord>();
    }

    public interface ICalculateUtils
    {
    }

    class CalculateUtils : ICalculateUtils
    {
    }

    public interface IProjection
    {
        Point ToScreen(Coordinate coordinate);
        Coordinate ToCoordinate(Point point);
    }

    public class LocationUpdatedEventArgs : EventArgs
    {
        public LocationUpdatedEventArgs(Coordinate coordinate)
        {
            Coordinate = coordinate;
        }

        public Coordinate Coordinate { get; }
    }

    public interface ILocationService
    {
        event EventHandler<LocationUpdatedEventArgs> LocationUpdated;
        event EventHandler<EventArgs> Failed;
        void Start();
        void Stop();
    }

    /// <summary>The phone's position service: once started, it reports DevicePosition on the main thread.</summary>
    public class LocationService : ILocationService
    {
        /// <summary>Where the phone is; Tian'anmen, Beijing, unless set.</summary>
        public static Coordinate DevicePosition { get; set; } = new Coordinate(39.9087, 116.3975);

        public event EventHandler<LocationUpdatedEventArgs> LocationUpdated;
        /// <summary>
        /// Handlers are dropped, so Failed never fires here, unlike the package's service, which
        /// raises it when the SDK cannot locate the phone.
        /// </summary>
        public event EventHandler<EventArgs> Failed { add { } remove { } }

        public bool IsStarted { get; private set; }

        public void Start()
        {
            IsStarted = true;
            // Gives one report per Start, at DevicePosition, whereas the package's service keeps
            // reporting as the SDK's location fixes arrive.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (IsStarted)
                    LocationUpdated?.Invoke(this, new LocationUpdatedEventArgs(DevicePosition));
            });
        }

        public void Stop()
        {
            IsStarted = false;
        }
    }

    public class XImage
    {
        XImage(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }

        public static XImage FromStream(Stream stream)
        {
            var copy = new MemoryStream();
            stream?.CopyTo(copy);
            return new XImage(copy.ToArray());
        }
    }

    public class Pin : BindableObject
    {
        public string Title { get; set; }
        public Coordinate Coordinate { get; set; }
        public bool Animate { get; set; }
        public bool Draggable { get; set; }
        public bool Enabled3D { get; set; }
        public bool Selected { get; set; }
        public bool ShowCallout { get; set; }
        public string NormalImage { get; set; }
        public string SelectedImage { get; set; }
        public Assembly ResourceAssembly { get; set; }
        public XImage Image { get; set; }
        public Tuple<float, float> Anchor { get; set; }

        public event EventHandler Clicked;
        public event EventHandler Drag;

        /// <summary>A tap on the pin.</summary>
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }

    }

    public class Polyline
    {
        public ObservableCollection<Coordinate> Points { get; set; } = new ObservableCollection<Coordinate>();
        public int Width { get; set; }
        public Color Color { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty CenterProperty = BindableProperty.Create(nameof(Center), typeof(Coordinate), typeof(Map), new Coordinate(39.9087, 116.3975));
        public static readonly BindableProperty ZoomLevelProperty = BindableProperty.Create(nameof(ZoomLevel), typeof(float), typeof(Map), 12f);

        bool loaded;

        public Map()
        {
            LocationService = new LocationService();
            Projection = new MercatorProjection(this);
        }

        public event EventHandler Loaded;
        public event EventHandler StatusChanged;
        public event EventHandler<EventArgs> LongClicked;

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();
        public ObservableCollection<Polyline> Polylines { get; } = new ObservableCollection<Polyline>();
        public ILocationService LocationService { get; }
        public IProjection Projection { get; }

        public Coordinate Center
        {
            get { return (Coordinate)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); StatusChanged?.Invoke(this, EventArgs.Empty); }
        }

        public float ZoomLevel
        {
            get { return (float)GetValue(ZoomLevelProperty); }
            set { SetValue(ZoomLevelProperty, Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, value))); StatusChanged?.Invoke(this, EventArgs.Empty); }
        }

        public float MaxZoomLevel { get; set; } = 21;
        public float MinZoomLevel { get; set; } = 3;
        public bool ShowZoomControl { get; set; } = true;
        public bool ShowScaleBar { get; set; }

        /// <summary>The map finishes loading after it is put on a page, as the native map does.</summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && !loaded)
            {
                loaded = true;
                Device.BeginInvokeOnMainThread(() => Loaded?.Invoke(this, EventArgs.Empty));
            }
        }

        /// <summary>Web Mercator at 256 pixels a tile, the map's centre in the middle of its bounds.</summary>
        class MercatorProjection : IProjection
        {
            readonly Map map;

            public MercatorProjection(Map map)
            {
                this.map = map;
            }

            double Scale => 256 * Math.Pow(2, map.ZoomLevel);

            static Point World(Coordinate c, double scale)
            {
                var sin = Math.Sin(c.Latitude * Math.PI / 180);
                // Standard Web Mercator world pixels, whereas the Baidu SDK behind the package
                // projects in its own BD-09 Mercator, so screen points and coordinates here do not
                // match a real Baidu map.
                return new Point((c.Longitude + 180) / 360 * scale, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * scale);
            }

            public Point ToScreen(Coordinate coordinate)
            {
                var scale = Scale;
                var p = World(coordinate, scale);
                var c = World(map.Center, scale);
                return new Point(p.X - c.X + Math.Max(0, map.Width) / 2, p.Y - c.Y + Math.Max(0, map.Height) / 2);
            }

            public Coordinate ToCoordinate(Point point)
            {
                var scale = Scale;
                var c = World(map.Center, scale);
                var x = point.X - Math.Max(0, map.Width) / 2 + c.X;
                var y = point.Y - Math.Max(0, map.Height) / 2 + c.Y;
                var lng = x / scale * 360 - 180;
                var lat = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / scale))) * 180 / Math.PI;
                return new Coordinate(lat, lng);
            }
        }
    }
}
