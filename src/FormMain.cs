/*
 * Runs the Game of Life on a grid the size of the form's starting bitmap, one generation per
 * second. The constructor seeds Cells at random and starts a timer. Each tick, DoCalc writes
 * neighbour counts into CellCounts and the next generation into Temp, then copies it back into
 * Cells. DoDraw then renders both arrays into memBitmap and onto the form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace ArtificialLife
{
    public partial class FormMain : Form
    {
        private int[,] Cells;
        private int[,] CellCounts;
        private int[,] Temp;
        private Bitmap memBitmap;
        private Random rand = new Random((int)DateTime.Now.Ticks);
        private Timer updateTimer;

        public FormMain()
        {
            InitializeComponent();
            Width = 320;
            Height = 240;
            memBitmap = new Bitmap(Width, Height);
            Cells = new int[memBitmap.Width, memBitmap.Height];
            CellCounts = new int[memBitmap.Width, memBitmap.Height];
            for (int x = 0; x < memBitmap.Width; x++)
            {
                for (int y = 0; y < memBitmap.Height; y++)
                {
                    // About a third of cells start alive: with Width 320, 107 of the values 0..319
                    // are multiples of 3.
                    Cells[x, y] = rand.Next(memBitmap.Width) % 3 != 0 ? 0 : 1;
                }
            }
            // Temp starts as a copy because DoCalc leaves a cell with exactly two neighbours
            // unwritten in Temp, so it must already hold that cell's current state.
            Temp = (int[,])Cells.Clone();
            updateTimer = new Timer();
            updateTimer.Tick += new EventHandler(updateTimer_Tick);
            updateTimer.Interval = 1000; // msec
            updateTimer.Start();
        }

        void updateTimer_Tick(object sender, EventArgs e)
        {
            DoCalc();
            DoDraw();
        }

        private void DoCalc()
        {
            int n;

            for (int x = 0; x < memBitmap.Width; x++)
            {
                for (int y = 0; y < memBitmap.Height; y++)
                {
                    // Up to eight neighbours are summed; out-of-range ones are skipped, so the
                    // grid does not wrap and edge cells have fewer neighbours.
                    n = 0;
                    if (x > 0)
                    {
                        n += Cells[x - 1, y];
                        if (y > 0) n += Cells[x - 1, y - 1];
                    }
                    if (x < memBitmap.Width - 1 && y < memBitmap.Height - 1) n += Cells[x + 1, y + 1];
                    if (y > 0)
                    {
                        n += Cells[x, y - 1];
                        if (x < memBitmap.Width - 1) n += Cells[x + 1, y - 1];
                    }
                    if (x > 0 && y < memBitmap.Height - 1) n += Cells[x - 1, y + 1];
                    if (x < memBitmap.Width - 1) n += Cells[x + 1, y];
                    if (y < memBitmap.Height - 1) n += Cells[x, y + 1];
                    CellCounts[x, y] = n;
                    if (n < 2 || n > 3) Temp[x, y] = 0;
                    if (n == 3) Temp[x, y] = 1;
                }
            }
            // Copying only after the full pass keeps every count based on the previous generation.
            for (int x = 0; x < memBitmap.Width; x++)
            {
                for (int y = 0; y < memBitmap.Height; y++)
                {
                    Cells[x, y] = Temp[x, y];
                }
            }
        }

        /// <summary>
        /// Repaints redraw the current state without advancing a generation.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DoDraw();
        }

        private unsafe void DoDraw()
        {
            Rectangle rect = new Rectangle(0, 0, memBitmap.Width, memBitmap.Height);
            BitmapData bmpData = memBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = bmpData.Stride, offset;
            byte* p = (byte*)bmpData.Scan0;
            // Skips row padding at the end of each scan line; 320 pixels times 3 bytes is 960,
            // already a multiple of 4, so this is 0 here.
            offset = stride - memBitmap.Width * 3;
            for (int y = 0; y < memBitmap.Height; y++)
            {
                for (int x = 0; x < memBitmap.Width; x++)
                {
                    *(p + 2) = *(p + 1) = *p = (byte)Math.Max(Math.Min(CellCounts[x, y] * 30, 255), 0);
                    // Grey shows the neighbour count times 30, e.g. 3 gives 90; live cells also
                    // get full blue, the first byte in 24bpp order.
                    if (Cells[x, y] == 1) *p = 255;
                    p += 3;
                }
                p += offset;
            }
            memBitmap.UnlockBits(bmpData);
            Graphics gs = this.CreateGraphics();
            gs.DrawImage(memBitmap, this.ClientRectangle);
            gs.Dispose();
        }
    }
}
