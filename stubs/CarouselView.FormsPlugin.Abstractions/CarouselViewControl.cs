// Stand-in for CarouselView.FormsPlugin's CarouselViewControl (not served here): only the members this app calls.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    /// <summary>
    /// Shows one item of ItemsSource at a time, built from ItemTemplate; Position is the index of
    /// the item shown. The look settings the XAML gives are kept as they are.
    /// </summary>
    public class CarouselViewControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).Position = 0);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public CarouselViewOrientation Orientation { get; set; }

        public Color IndicatorsTintColor { get; set; }

        public Color CurrentPageIndicatorTintColor { get; set; }

        public IndicatorsShape IndicatorsShape { get; set; }

        public bool ShowIndicators { get; set; }

        public Color ArrowsTintColor { get; set; }

        public Color ArrowsBackgroundColor { get; set; }

        public bool ShowArrows { get; set; }

        public bool AnimateTransition { get; set; }

        public int InterPageSpacing { get; set; }
    }
}
