/*
 * Clips a CircleView, drawn as a Xamarin.Forms box, to a rounded rectangle. OnElementChanged turns
 * the element's CornerRadius from dp into pixels, OnSizeChanged builds a clip path from the view's
 * bounds and that radius, and Draw clips the canvas to that path before the box paints. A radius
 * of half the side of a square view gives a circle.
 */
using Android.Graphics;
using Android.Util;
using SelteVex.CustomRenderers;
using SelteVex.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CircleView), typeof(CircleViewRenderer))]
namespace SelteVex.Droid
{
    public class CircleViewRenderer : BoxRenderer
    {
        private float _cornerRadius;
        private RectF _bounds;
        private Path _path;

        public CircleViewRenderer(Android.Content.Context context) : base(context)
        {

        }



        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (Element == null)
                return;

            var view = (CircleView)Element;
            // Example: CornerRadius 20 on a display of density 2 gives 40 px. The radius is read
            // only here, when an element is attached.
            _cornerRadius = TypedValue.ApplyDimension(ComplexUnitType.Dip, (float)view.CornerRadius, Context.Resources.DisplayMetrics);

        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // The bounds are replaced whenever the width or the height changes.
            if (w != oldw || h != oldh)
            {
                _bounds = new RectF(0, 0, w, h);
            }

            _path = new Path();
            _path.Reset();
            _path.AddRoundRect(_bounds, _cornerRadius, _cornerRadius, Path.Direction.Cw);
            _path.Close();
        }

        public override void Draw(Canvas canvas)
        {
            try
            {
                canvas.Save();
                // Saving and restoring around the base drawing keeps the clip from affecting
                // anything drawn on the canvas afterwards.
                canvas.ClipPath(_path);
                base.Draw(canvas);
                canvas.Restore();

            }
            catch(Java.Lang.NullPointerException jlnpe)
            {

            }
        }
    }
}
