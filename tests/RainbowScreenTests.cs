/*
 * Checks a form that paints a hue gradient across its width and scrolls it on a timer, by
 * rendering the form to a bitmap and reading its pixel row at y = 10. The first test checks colors
 * at fixed columns, the second waits for a real timer tick, and the third drives the private
 * timer's tick handler by reflection through one full cycle.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One class only: xunit runs classes in parallel, and two threads making forms at once crash
// Mono's libgdiplus.
public class RainbowScreenTests
{
    /// <summary>
    /// Renders the whole form offscreen and returns one color per column of row 10, copied out
    /// before the bitmap is disposed.
    /// </summary>
    private static Color[] Row(Form form)
    {
        using (Bitmap bitmap = new Bitmap(form.Width, form.Height))
        {
            form.DrawToBitmap(bitmap, new Rectangle(0, 0, form.Width, form.Height));
            return Enumerable.Range(0, form.Width).Select(x => bitmap.GetPixel(x, 10)).ToArray();
        }
    }

    private static object Field(Form form, string name)
    {
        // Reads a private instance field of RainbowScreen by name; an unknown name makes GetField
        // return null and the call throw.
        return typeof(RainbowScreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    [Fact]
    public void PaintsEachHueBranchAtItsColumn()
    {
        Color[] row = Row(new RainbowScreen());
        // Column 30 * i shows hue 30 * i: the start and the middle of each 60-degree branch.
        int[,] expected = { { 255, 0, 0 }, { 255, 127, 0 }, { 255, 255, 0 }, { 128, 255, 0 },
            { 0, 255, 0 }, { 0, 255, 127 }, { 0, 255, 255 }, { 0, 128, 255 },
            { 0, 0, 255 }, { 127, 0, 255 }, { 255, 0, 255 }, { 255, 0, 128 } };
        for (int i = 0; i < 12; i++)
        {
            Assert.Equal(Color.FromArgb(expected[i, 0], expected[i, 1], expected[i, 2]), row[30 * i]);
        }
    }

    [Fact]
    public void TimerScrollsThePictureLeftByFivePixels()
    {
        RainbowScreen form = new RainbowScreen();
        // Because next starts equal to first, the loop runs at least once. It sleeps, pumps
        // messages so the timer can tick and repaint, and stops when the row changes or after 5
        // seconds.
        Color[] first = Row(form), next = first;
        DateTime end = DateTime.Now.AddSeconds(5);
        while (next.SequenceEqual(first) && DateTime.Now < end)
        {
            Thread.Sleep(10);
            Application.DoEvents();
            next = Row(form);
        }
        // A 5-pixel left scroll puts old column x + 5 at new column x, so the last 5 new columns
        // have no old counterpart and are not compared.
        Assert.Equal(first.Skip(5), next.Take(form.Width - 5));
    }

    [Fact]
    public void OffsetWrapsToZeroAfterOneColorCycle()
    {
        RainbowScreen form = new RainbowScreen();
        Color[] first = Row(form);
        object timer = Field(form, "timer");
        MethodInfo onTick = timer.GetType().GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance);
        // 71 ticks of 5 bring the offset to 355; the 72nd reaches 360 and wraps to 0, which
        // restores the first picture.
        for (int i = 0; i < 360 / 5 - 1; i++)
        {
            onTick.Invoke(timer, new object[] { EventArgs.Empty });
        }
        Assert.Equal(355, Field(form, "offset"));
        onTick.Invoke(timer, new object[] { EventArgs.Empty });
        Assert.Equal(0, Field(form, "offset"));
        Assert.Equal(first, Row(form));
    }
}
