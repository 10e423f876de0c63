// Stand-in for LiveChartsCore.SkiaSharpView.WinForms.CartesianChart, whose WinForms package is not
// served. It keeps the members the project sets and draws them through the served SkiaSharpView
// package: SKCartesianChart renders the series and axes to an image that this control paints.
using LiveChartsCore;
using LiveChartsCore.Kernel.Sketches;
using LiveChartsCore.Measure;
using LiveChartsCore.SkiaSharpView.SKCharts;
using SkiaSharp;

namespace LiveChartsCore.SkiaSharpView.WinForms
{
    public class CartesianChart : Control
    {
        private IEnumerable<ISeries> _series = Array.Empty<ISeries>();
        private IEnumerable<ICartesianAxis> _xAxes = new[] { new Axis() };
        private IEnumerable<ICartesianAxis> _yAxes = new[] { new Axis() };

        public CartesianChart()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public IEnumerable<ISeries> Series { get => _series; set { _series = value; Invalidate(); } }
        public IEnumerable<ICartesianAxis> XAxes { get => _xAxes; set { _xAxes = value; Invalidate(); } }
        public IEnumerable<ICartesianAxis> YAxes { get => _yAxes; set { _yAxes = value; Invalidate(); } }
        public ZoomAndPanMode ZoomMode { get; set; }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Mono does not lay out a hidden control, so the chart may outgrow the part its parent shows
            int width = Math.Min(Width, Parent.ClientSize.Width - 2 * Left), height = Math.Min(Height, Parent.ClientSize.Height - 2 * Top);
            if (width < 2 || height < 2 || !_series.Any()) return;

            var chart = new SKCartesianChart
            {
                Width = width,
                Height = height,
                Series = _series,
                XAxes = _xAxes,
                YAxes = _yAxes,
                Background = SKColors.White
            };
            using SKImage image = chart.GetImage();
            using SKData png = image.Encode(SKEncodedImageFormat.Png, 100);
            using var stream = new MemoryStream(png.ToArray());
            using var bitmap = new Bitmap(stream);
            e.Graphics.DrawImage(bitmap, 0, 0, width, height);
        }
    }
}
