/*
 * Lets the user pick one location on a CustomMapLocationSetter map. When the Google map is ready
 * it shows the device location layer and listens for taps; each tap clears the map, drops a single
 * marker at the tapped point and reports that point to the Forms element through OnTap.
 */
using Android.Content;
using Android.Gms.Maps;
using SelteVex.CustomRenderers;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using Xamarin.Forms.Platform.Android;
using System;

[assembly: ExportRenderer(typeof(CustomMapLocationSetter), typeof(CustomMapLocationSetterRenderer))]
namespace SelteVex.Droid
{
    public class CustomMapLocationSetterRenderer : MapRenderer
    {
        List<Marker> lstMarkers;
        bool swPin = true;
        Marker marker;
        Geocoder geocoder;
        GoogleMap _map;

        public CustomMapLocationSetterRenderer(Context context) : base(context)
        {
        }

        protected override void OnMapReady(GoogleMap googleMap)
        {
            base.OnMapReady(googleMap);
            _map = googleMap;
            if (_map != null)
            {
                // The my-location layer needs a granted location permission.
                _map.MyLocationEnabled = true;
                _map.MapClick += GoogleMap_MapClick;
            }

            lstMarkers = new List<Marker>();
            geocoder = new Geocoder();
        }

        async void GoogleMap_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            try
            {
                var lastPosition = new Xamarin.Forms.Maps.Position(e.Point.Latitude, e.Point.Longitude);

                var markerOptions = new MarkerOptions();
                markerOptions.SetPosition(new LatLng(lastPosition.Latitude, lastPosition.Longitude));
                // Clear removes every marker and shape, so only the latest tap stays marked.
                _map.Clear();
                _map.AddMarker(markerOptions);

                var pinAdded = new Pin();
                pinAdded.Position = lastPosition;
                ((CustomMapLocationSetter)Element).OnTap(pinAdded.Position);

            }
            catch (Exception ex)
            {

            }
        }


    }
}
