/*
 * Renders the bar with DrawToBitmap and samples the row at y 5. At first the left end should be
 * red and the right end blue, and once the timer has changed the left pixel, that pixel should
 * hold some blue.
 */
using System.Drawing;
using Rentano.Utils.WaitMessage;
using Xunit;

namespace Tests
{
    public class GradientProgressBarTests
    {
        private static Color Pixel(GradientProgressBar bar, int x)
        {
            using (var bitmap = new Bitmap(bar.Width, bar.Height))
            {
                bar.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bar.Size));
                return bitmap.GetPixel(x, 5);
            }
        }

        [Fact]
        public void GradientMovesWithTheTimer()
        {
            var bar = new GradientProgressBar { Size = new Size(100, 10), GradientColor1 = Color.Red, GradientColor2 = Color.Blue, Interval = 10, Speed = 30 };
            Color left = Pixel(bar, 0), right = Pixel(bar, 99);
            Assert.True(left.R > 240 && left.B < 15 && right.B > 240 && right.R < 15);
            UpdaterTests.Until(() => Pixel(bar, 0) != left);
            Assert.True(Pixel(bar, 0).B > 0);
        }
    }
}
