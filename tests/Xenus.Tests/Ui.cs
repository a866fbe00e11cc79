using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The program works on files of the current folder, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Xenus.Tests
{
    /// <summary>
    /// Runs window code on a thread of its own, finds controls by name and pumps messages.
    /// </summary>
    internal static class Ui
    {
        public static void Run(ThreadStart body)
        {
            Exception failure = null;
            Thread thread = new Thread(delegate()
            {
                try { body(); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child.Name == name && child is T)
                    return (T)child;
                T found = Find<T>(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static void SetText(Control root, string name, string text)
        {
            Find<TextBox>(root, name).Text = text;
        }

        public static Button Button(Control root, string text)
        {
            foreach (Control child in root.Controls)
            {
                if (child is Button && child.Text == text)
                    return (Button)child;
                Button found = Button(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Answers the modal windows that open while a step runs, in order: each answer waits for
    /// the newest open form to be of its kind, then acts on it from the form's message queue.
    /// The captions of the answered forms are recorded.
    /// </summary>
    internal sealed class Answers : IDisposable
    {
        private readonly Queue<KeyValuePair<Predicate<Form>, Action<Form>>> answers = new Queue<KeyValuePair<Predicate<Form>, Action<Form>>>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        public readonly List<string> Captions = new List<string>();

        public Answers(params KeyValuePair<Predicate<Form>, Action<Form>>[] answers)
        {
            foreach (KeyValuePair<Predicate<Form>, Action<Form>> answer in answers)
                this.answers.Enqueue(answer);
            timer.Interval = 100;
            timer.Tick += delegate
            {
                if (this.answers.Count == 0 || Application.OpenForms.Count == 0)
                    return;
                Form top = Application.OpenForms[Application.OpenForms.Count - 1];
                if (top.Visible && this.answers.Peek().Key(top))
                {
                    Captions.Add(top.Text);
                    top.BeginInvoke(this.answers.Dequeue().Value, top);
                }
            };
            timer.Start();
        }

        /// <summary>Presses the button with this text ("Yes", "OK") on a message box.</summary>
        public static KeyValuePair<Predicate<Form>, Action<Form>> Press(string text)
        {
            return new KeyValuePair<Predicate<Form>, Action<Form>>(
                delegate(Form form) { return form.GetType().Name == "MessageBoxForm"; },
                delegate(Form form) { Ui.Button(form, text).PerformClick(); });
        }

        /// <summary>Runs a step on a form of type T.</summary>
        public static KeyValuePair<Predicate<Form>, Action<Form>> On<T>(Action<T> step) where T : Form
        {
            return new KeyValuePair<Predicate<Form>, Action<Form>>(
                delegate(Form form) { return form is T; },
                delegate(Form form) { step((T)form); });
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// A temporary current folder holding a copy of the shipped service config and the plug-in
    /// descriptors, as the program finds them beside it.
    /// </summary>
    internal sealed class ProgramFolder : IDisposable
    {
        private readonly string previous = Environment.CurrentDirectory;
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "xenus-" + Guid.NewGuid().ToString("N"));

        public ProgramFolder(params string[] plugins)
        {
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "XenusPlugins"));
            File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuavovelService.exe.config"), ConfigFile);
            foreach (string plugin in plugins)
                File.WriteAllText(System.IO.Path.Combine(Path, "XenusPlugins", plugin + ".xp"), "<XenusPlugin AssemblyName=\"" + plugin + "\" />");
            Environment.CurrentDirectory = Path;
        }

        public string ConfigFile
        {
            get { return System.IO.Path.Combine(Path, "QuavovelService.exe.config"); }
        }

        public string ConfigText
        {
            get { return File.ReadAllText(ConfigFile); }
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            Directory.Delete(Path, true);
        }
    }
}
