using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// Every test drives a window; Mono's Windows Forms wants them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WC6Editor.Tests
{
    /// <summary>
    /// Makes and shows Form1 as Program.Main does, and finds its controls by name.
    /// </summary>
    public abstract class FormTest : IDisposable
    {
        protected readonly Form1 form = new Form1();

        protected FormTest()
        {
            form.Show();
            Application.DoEvents();
        }

        protected T Get<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public void Dispose() => form.Close();
    }
}
