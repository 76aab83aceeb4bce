using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dradavex.Hope.Database;
using Dradavex.Model.Objects;
using Xunit;

namespace Dradavex.Tests
{
    /// <summary>
    /// The helpers that the test classes share (with using static).
    /// </summary>
    public static class TestHelpers
    {
        /// <summary>Every control below the parent, depth first.</summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var d in All(c)) yield return d;
            }
        }

        /// <summary>Saves the item through the program's DBService, which must take it.</summary>
        public static T Saved<T>(T item) where T : BaseObject
        {
            Assert.False(DBService.Instance.Save(item).HasFailed);
            return item;
        }

        public static Point Middle(Rectangle r)
        {
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>
        /// Runs the action, answering every message box it shows with its default button; gives the
        /// number of boxes.
        /// </summary>
        public static int ClosingMessageBoxes(System.Action action)
        {
            int boxes = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    boxes++;
                    box.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); }
            return boxes;
        }
    }
}
