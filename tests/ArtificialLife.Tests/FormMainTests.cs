using System;
using System.Drawing;
using System.Reflection;
using Xunit;

namespace ArtificialLife
{
    /// <summary>
    /// Drives FormMain as the program does: construct it, then call the timer's handler. Private
    /// members are reached by reflection.
    /// </summary>
    public class FormMainTests
    {
        static T Field<T>(FormMain form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static void Tick(FormMain form)
        {
            typeof(FormMain).GetMethod("updateTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Clears the grid and sets the given cells live, in Cells and the same in Temp.
        /// </summary>
        static void SetLive(FormMain form, params int[] xy)
        {
            foreach (string name in new[] { "Cells", "Temp" })
            {
                int[,] grid = Field<int[,]>(form, name);
                Array.Clear(grid, 0, grid.Length);
                for (int i = 0; i < xy.Length; i += 2) grid[xy[i], xy[i + 1]] = 1;
            }
        }

        [Fact]
        public void StartSeedsAThirdOfTheGridLive()
        {
            using (FormMain form = new FormMain())
            {
                int[,] cells = Field<int[,]>(form, "Cells");
                Assert.Equal("Artificial Life", form.Text);
                Assert.Equal(320, cells.GetLength(0));
                Assert.Equal(240, cells.GetLength(1));
                int live = 0;
                foreach (int c in cells) live += c;
                Assert.InRange(live / (double)cells.Length, 0.30, 0.37);
            }
        }

        /// <summary>
        /// A new FormMain after one tick on a blinker, a cell crowded by 4 and two blinkers on
        /// the grid's edges.
        /// </summary>
        static FormMain Stepped()
        {
            FormMain form = new FormMain();
            SetLive(form,
                10, 10, 11, 10, 12, 10,
                50, 50, 49, 50, 51, 50, 50, 49, 50, 51,
                0, 100, 0, 101, 0, 102,
                100, 0, 101, 0, 102, 0);
            Tick(form);
            return form;
        }

        [Fact]
        public void StepFollowsConwaysRulesWithoutWrap()
        {
            using (FormMain form = Stepped())
            {
                int[,] cells = Field<int[,]>(form, "Cells");
                // The blinker turns upright, (50, 49) with 3 stays, (50, 50) with 4 dies.
                Assert.Equal(new[] { 0, 1, 1, 1, 0, 1, 0, 0 }, new[] { cells[10, 10], cells[11, 9],
                    cells[11, 10], cells[11, 11], cells[12, 10], cells[50, 49], cells[50, 50], cells[10, 9] });
                // The edge blinkers turn inwards and nothing is born across the grid.
                Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { cells[0, 101], cells[1, 101], cells[0, 100], cells[319, 101] });
                Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { cells[101, 0], cells[101, 1], cells[100, 0], cells[101, 239] });
                int[,] counts = Field<int[,]>(form, "CellCounts");
                Assert.Equal(0, counts[319, 101] + counts[101, 239]);
            }
        }

        [Fact]
        public void DrawShadesByNeighboursAndLiveCellsBlue()
        {
            using (FormMain form = Stepped())
            {
                Bitmap bitmap = Field<Bitmap>(form, "memBitmap");
                Color live = bitmap.GetPixel(11, 10), dead = bitmap.GetPixel(10, 9), crowded = bitmap.GetPixel(50, 50);
                Assert.Equal(new[] { 60, 60, 255 }, new int[] { live.R, live.G, live.B });
                Assert.Equal(new[] { 60, 60, 60 }, new int[] { dead.R, dead.G, dead.B });
                Assert.Equal(new[] { 120, 120, 120 }, new int[] { crowded.R, crowded.G, crowded.B });
            }
        }
    }
}
