using BelbeRio.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TALREVIK.Views.UC
{
    /// <summary>
    /// Interaction logic for ucProgressCircle.xaml
    /// </summary>
    public partial class ucProgressCircle : UserControl
    {
        #region Fields

        /// <summary>
        /// Radii, center, sweep and arc end points are recomputed on every Render and only cached
        /// here between calls.
        /// </summary>
        private double _radiusX;
        private double _radiusY;
        private Point _center;
        private double _sweepAngle;
        private Point _start;
        private Point _end;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Defines the <see cref="TrackColor"/> property.
        /// </summary>
        public static readonly DependencyProperty TrackColorProperty =
            DependencyProperty.Register(
                name: "TrackColor",
                propertyType: typeof(Brush),
                ownerType: typeof(ucProgressCircle),
                typeMetadata: new PropertyMetadata(
                    defaultValue: Brushes.Gray));

        /// <summary>
        /// Defines the <see cref="BarColor"/> property.
        /// </summary>
        public static readonly DependencyProperty BarColorProperty =
            DependencyProperty.Register(
                name: "BarColor",
                propertyType: typeof(Brush),
                ownerType: typeof(ucProgressCircle),
                typeMetadata: new PropertyMetadata(
                    defaultValue: Brushes.Green));

        /// <summary>
        /// Defines the <see cref="StrokeThickness"/> property.
        /// </summary>
        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(
                name: "StrokeThickness",
                propertyType: typeof(double),
                ownerType: typeof(ucProgressCircle),
                typeMetadata: new PropertyMetadata(
                    defaultValue: 8.5,
                    propertyChangedCallback: (sender, args) =>
                        (sender as ucProgressCircle).Render()));

        /// <summary>
        /// Defines the <see cref="StartAngle"/> property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register(
                name: "StartAngle",
                propertyType: typeof(double),
                ownerType: typeof(ucProgressCircle),
                typeMetadata: new PropertyMetadata(
                    defaultValue: 0.0,
                    propertyChangedCallback: (sender, args) =>
                        (sender as ucProgressCircle).Render(),
                    coerceValueCallback: (d, value) =>
                    {
                        // Clamps StartAngle to 0..360 so the end angle StartAngle + sweep never
                        // exceeds 720, e.g. 400 becomes 360.
                        var val = (double)value;
                        return val < 0.0 ? 0.0 : val > 360.0 ? 360.0 : val;
                    }));

        /// <summary>
        /// Defines the <see cref="Progress"/> property.
        /// </summary>
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register(
                name: "Progress",
                propertyType: typeof(double),
                ownerType: typeof(ucProgressCircle),
                typeMetadata: new PropertyMetadata(
                    defaultValue: 75.0,
                    propertyChangedCallback: (sender, args) =>
                        (sender as ucProgressCircle).Render(),
                    coerceValueCallback: (d, value) =>
                    {
                        // Clamps Progress to 0..100 so the sweep stays within 0..360 degrees, e.g.
                        // 130 becomes 100 and -5 becomes 0.
                        var val = (double)value;
                        return val < 0.0 ? 0.0 : val > 100.0 ? 100.0 : val;
                    }));

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the control
        /// </summary>
        public ucProgressCircle()
        {
            InitializeComponent();
            // Before layout ActualWidth and ActualHeight are 0, so this call returns early and
            // leaves the geometry unset; the ring is drawn once the control has its size.
            Render();
            SizeChanged += (sender, args) => Render();
        }

        #endregion
        #region Event Handling

        /// <summary>
        /// Called whenever a property changed within the control instance.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // StartAngle and Progress also call Render from their own change callbacks, so a
            // change to either renders twice.
            base.OnPropertyChanged(e);
            if (e.Property.Name == "StartAngle" || e.Property.Name == "Progress")
            {
                Render();
            }
        }

        #endregion
        #region Rendering

        /// <summary>
        /// Renders the control's parts: track or the path whole
        /// </summary>
        public void Render()
        {
            try
            {
                // Render runs from property callbacks that can fire before layout, when the size
                // is 0 or NaN and the radii would be meaningless.
                if (
                    double.IsNaN(ActualHeight) || double.IsInfinity(ActualHeight) || ActualHeight <= 0 ||
                    double.IsNaN(ActualWidth) || double.IsInfinity(ActualWidth) || ActualWidth <= 0)
                {
                    // Not ready for rendering yet!
                    return;
                }

                // The stroke is centered on the path, so half the thickness is taken off each
                // radius to keep the ring inside the bounds, e.g. width 100 and thickness 8.5 give
                // radiusX 45.75.
                _radiusX = ActualWidth / 2.0 - StrokeThickness / 2.0;
                _radiusY = ActualHeight / 2.0 - StrokeThickness / 2.0;
                _center = new Point(ActualWidth / 2.0, ActualHeight / 2.0);
                // Converts percent to degrees, e.g. Progress 75 sweeps 270 degrees.
                _sweepAngle = Progress * 360.0 / 100.0;
                _start = PointOnEllipseFromAngle(_center, _radiusX, _radiusY, StartAngle);
                // At Progress 100 the arc stops just short of the start point, as an arc that ends
                // where it starts would have zero length and draw nothing.
                _end = PointOnEllipseFromAngle(_center, _radiusX, _radiusY, StartAngle + Math.Min(_sweepAngle, 359.99));

                // Track
                Track.Center = _center;
                Track.RadiusX = _radiusX;
                Track.RadiusY = _radiusY;

                // Bar
                Bar.StartPoint = _start;
                BarSegment.Point = _end;
                BarSegment.Size = new Size(_radiusX, _radiusY);
                // WPF needs this flag to choose the long arc between the two points; past 180
                // degrees the short arc would draw the wrong side.
                BarSegment.IsLargeArc = _sweepAngle > 180.0;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("Método Render! en la clase ucProgressCircle.", ex);
            }
        }

        #endregion
        #region Functions

        /// <summary>
        /// Starting from a given ellipse and angle (in degrees), returns the point in the ellipse in that angle.
        /// </summary>
        /// <param name="center">The center of the ellipse.</param>
        /// <param name="radiusX">The x-radius of the ellipse.</param>
        /// <param name="radiusY">The y-radius of the ellipse.</param>
        /// <param name="angle">The angle where the point will be, in degrees.</param>
        /// <returns>A point that is contained in the perimetral border of the ellipse, at angle.</returns>
        public static Point PointOnEllipseFromAngle(Point center, double radiusX, double radiusY, double angle)
        {
            // The number is normalized.
            angle = angle % 360;
            
            // Only the magnitude is used here; the quadrant checks below supply the signs. Near 90
            // and 270 the tangent is huge, so x tends to 0 and y to radiusY.
            var tangent = Math.Abs(Math.Tan(angle * Math.PI / 180)); // This is |tan(angle)|.
            // Intersection of the ray y = x*tan with the ellipse x²/a² + y²/b² = 1, solved for x,
            // e.g. a = b = 10 at 45 degrees gives x = y ≈ 7.07.
            var x = Math.Sqrt((Math.Pow(radiusX, 2) * Math.Pow(radiusY, 2)) / (Math.Pow(radiusY, 2) + Math.Pow(radiusX, 2) * Math.Pow(tangent, 2)));
            var y = x * tangent;

            // Y grows downward on screen, so the "upper" quadrants here are drawn below the center
            // and angles advance clockwise, matching the clockwise arc sweep.
            if (angle >= 0.0 && angle < 90.0)
            {
                // The point will be on the Upper-Right quadrant
                return new Point(center.X + x, center.Y + y);
            }
            else if (angle >= 90.0 && angle < 180.0)
            {
                // The point will be on the Upper-Left quadrant
                return new Point(center.X - x, center.Y + y);
            }
            else if (angle >= 180.0 && angle < 270.0)
            {
                // The point will be on the Lower-Left quadrant
                return new Point(center.X - x, center.Y - y);
            }
            else
            {
                // The point will be on the Lower-Right quadrant
                return new Point(center.X + x, center.Y - y);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets/Sets the brush color of the track shown to "mount" the progress bar
        /// </summary>
        public Brush TrackColor
        {
            get { return (Brush)GetValue(TrackColorProperty); }
            set { SetValue(TrackColorProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the brush color of the progress bar shown to indicate the progress of something
        /// </summary>
        public Brush BarColor
        {
            get { return (Brush)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the thickness of the track to "mount" the progress bar
        /// </summary>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the angle in degrees from which will start to fill in the circumference
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        /// <summary>
        /// Gets/Sets the progress of something, for example: a download operation, etc.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        #endregion

    }
}
