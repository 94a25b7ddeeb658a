using System;
using System.Drawing;
using System.Windows.Forms;

public class RainbowScreen : Form
{
    private Timer timer;
    private int offset = 0;

    public RainbowScreen()
    {
        // Without double buffering, drawing hundreds of one-pixel columns would flicker on each
        // repaint.
        this.DoubleBuffered = true;
        this.Width = 800;
        this.Height = 600;

        timer = new Timer();
        timer.Interval = 100; // 100 milliseconds = 1/10th of a second
        // The Windows Forms timer raises Tick on the UI thread, so Update may change offset and
        // call Invalidate directly.
        timer.Tick += new EventHandler(Update);
        timer.Start();
    }

    private void Update(object sender, EventArgs e)
    {
        // Increase the offset by 5 pixels for the right-to-left effect
        offset += 5;
        // Reset the offset to 0 after one full 360-pixel color cycle, so the rainbow does not jump
        if (offset >= 360)
        {
            offset = 0;
        }
        this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Calculate the rainbow effect by drawing each column of pixels (of width 1)
        // with a color determined by its horizontal position plus the offset.
        for (int i = 0; i < this.Width; i++)
        {
            Color pixelColor = GetRainbowColor(i + offset);
            // A new brush is made for each column and released at once, so GDI handles do not pile
            // up.
            using (Brush brush = new SolidBrush(pixelColor))
            {
                e.Graphics.FillRectangle(brush, i, 0, 1, this.Height);
            }
        }
    }

    private Color GetRainbowColor(int position)
    {
        // 'position' controls the hue of the color
        int hue = position % 360;
        // position is never negative here, so hue stays within 0 to 359 and one of the six
        // 60-degree branches always applies.
        return ColorFromHue(hue);
    }

    private Color ColorFromHue(int hue)
    {
        int v = 255;
        int r = 0, g = 0, b = 0;

        if (hue < 60) {
            r = v;
            g = hue * v / 60;
        } else if (hue < 120) {
            // Integer division truncates; hue 90 gives r = 255 - 30*255/60 = 128 with g = 255, a
            // yellow-green.
            r = v - (hue - 60) * v / 60;
            g = v;
        } else if (hue < 180) {
            g = v;
            b = (hue - 120) * v / 60;
        } else if (hue < 240) {
            g = v - (hue - 180) * v / 60;
            b = v;
        } else if (hue < 300) {
            r = (hue - 240) * v / 60;
            b = v;
        } else {
            r = v;
            b = v - (hue - 300) * v / 60;
        }

        return Color.FromArgb(r, g, b);
    }

    [STAThread]
    public static void Main()
    {
        Application.Run(new RainbowScreen());
    }
}
