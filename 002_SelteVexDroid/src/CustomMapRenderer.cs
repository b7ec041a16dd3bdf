/*
 * Draws a CustomMap on Google Maps with an icon chosen per pin, a callout laid out from
 * CustomMapCallout, and tap forwarding. When the Forms element changes it detaches the click
 * handler from the previous native map, takes the pin list from the new element and asks for the
 * native map. OnMapReady then wires the click, the info window click and the info window adapter.
 * Markers come from CreateMarker, which reads each CustomPin's EsPuntoPago code, and map taps
 * become Forms positions passed to the element's OnTap.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;    
using SelteVex.CustomRenderers;
using SelteVex.Droid;
using Xamarin.Forms.Maps;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Android.Views;
using Android.Widget;
using Plugin.Permissions.Abstractions;
using Position = Xamarin.Forms.Maps.Position;
using SelteVex.Interfaces;
using Plugin.Geolocator.Abstractions;

[assembly: ExportRenderer(typeof(CustomMap), typeof(CustomMapRenderer))]
namespace SelteVex.Droid
{
    public class CustomMapRenderer : MapRenderer, GoogleMap.IInfoWindowAdapter
    {
        /// <summary>
        /// Pins of the current element; a new element's own list replaces it rather than being
        /// copied.
        /// </summary>
        List<CustomPin> customPins;
        private Plugin.Geolocator.Abstractions.Position myPosition;
        GoogleMap _map;

        public CustomMapRenderer(Context context) : base(context)
        {
            customPins = new List<CustomPin>();
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {

            // The handler is removed and the field cleared before the base swaps elements, so the
            // old map stops forwarding taps and OnMapReady accepts the next map.
            if (_map != null)
            {
                _map.MapClick -= GoogleMap_MapClick;
                _map = null;
            }
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {



            }
            if (e.NewElement != null)
            {



                var formsMap = (CustomMap)e.NewElement;
                customPins = formsMap.CustomPins;
                Control.GetMapAsync(this);
            }


            if (Control != null)
            {
                Control.GetMapAsync(this);

            }

            
        }

        protected override void OnMapReady(GoogleMap map)
        {
            // The map is asked for more than once per element (by the base and twice in
            // OnElementChanged); its handlers are attached on the first answer only, so one tap is
            // handled once.
            if (map == _map)
                return;
            base.OnMapReady(map);

            _map = map;
            if (_map != null)
                _map.MapClick += GoogleMap_MapClick;

            // NativeMap is the map the base renderer stored during its OnMapReady call above.
            NativeMap.InfoWindowClick += OnInfoWindowClick;
            NativeMap.SetInfoWindowAdapter(this);
        }
        /// <summary>
        /// Taps on an open callout are received but lead to nothing.
        /// </summary>
        void OnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
        }

        /// <summary>
        /// Google Maps calls this only when GetInfoWindow returns null; returning null here too
        /// leaves the default info window.
        /// </summary>
        public Android.Views.View GetInfoContents(Marker marker)
        {
            return null;
        }

        /// <summary>
        /// Builds the whole callout frame from CustomMapCallout with the marker's title and
        /// snippet, which CreateMarker filled from the pin's label and address. A TextView missing
        /// from the layout just leaves that text out; a null inflater returns null so Google Maps
        /// falls back to GetInfoContents.
        /// </summary>
        public Android.Views.View GetInfoWindow(Marker marker)
        {
            LayoutInflater inflater = Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as Android.Views.LayoutInflater;

            if (null != inflater)
            {
               Android.Views.View view =  inflater.Inflate(Resource.Layout.CustomMapCallout, null);
                TextView textViewTitle = view.FindViewById<TextView>(Resource.Id.textTitle);
                TextView textViewDetails = view.FindViewById<TextView>(Resource.Id.textDetails);

                if (null != textViewTitle)
                {
                    textViewTitle.Text = marker.Title;
                }

                if (null != textViewDetails)
                {
                    textViewDetails.Text = marker.Snippet;
                }

                return view;
            }

            return null;
        }

        protected override MarkerOptions CreateMarker(Pin pin)
        {
            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);

            // Each code from "1" to "8" picks its own drawable, for example "4" gives
            // pc_gp_bitel_15corr; "0" and any other value keep the default marker. The cast
            // requires every pin on the map to be a CustomPin.
            switch (((CustomPin)pin).EsPuntoPago)
            {
                case "1":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_multi_pago_esquina_145));
                    break;
                case "2":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_gp_centromovil_15corr));
                    break;
                case "3":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_gp_carrier_15corr));
                    break;
                case "4":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_gp_bitel_15corr));
                    break;
                case "5":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.GP_morado_Aineco_2020_png));
                    break;
                case "6":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_gp_bodega_15corr));
                    break;
                case "7":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.pc_gp_atencion_15corr));
                    break;
                case "8":
                    marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.GP_mesti_30));
                    break;

                case "0":
                    break;
            };

            return marker;

        }

        /// <summary>
        /// Finds a pin by exact equality with the marker's position, scanning in list order and
        /// returning the first match, or null when the list is null, empty or has no match.
        /// </summary>
        CustomPin GetCustomPin(Marker annotation)
        {
            var position = new Position(annotation.Position.Latitude, annotation.Position.Longitude);
            if (customPins != null && customPins.Any())
            {
                foreach (var pin in customPins)
                {
                    if (pin.Position == position)
                    {
                        return pin;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reports the tapped latitude and longitude to the CustomMap element.
        /// </summary>
        void GoogleMap_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            ((CustomMap)Element).OnTap(new Position(e.Point.Latitude, e.Point.Longitude));
        }
    }
}
