using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Every test drives a window; Mono's Windows Forms wants them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WC6Editor.Tests
{
    /// <summary>
    /// Makes and shows Form1 as Program.Main does, finds its controls by name, and saves its card.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly Form1 form = new Form1();
        protected readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        protected FormTest()
        {
            form.Show();
            Application.DoEvents();
        }

        protected T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Raises a control's event as a user's click, key or leaving would, then lets queued work run.
        /// </summary>
        protected void Raise(string control, string onEvent, EventArgs e)
        {
            Control c = Get<Control>(control);
            c.GetType().GetMethod(onEvent, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
            Application.DoEvents();
        }

        protected byte[] Saved()
        {
            Application.DoEvents();
            string path = Path.Combine(folder, "saved.wc6");
            form.SaveCard(path);
            return File.ReadAllBytes(path);
        }

        public void Dispose()
        {
            form.Close();
            Directory.Delete(folder, true);
        }
    }
}
