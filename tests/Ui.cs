using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GP_PV1D.Tests
{
    /// <summary>
    /// Runs the program's forms on one UI thread with a message loop, as the program runs, with
    /// the renderer stand-in as the map's engine and a fresh per-user folder for each MainForm.
    /// Modal dialogs the program opens are answered by handlers; message boxes are recorded and
    /// answered with the next queued answer (OK or Yes when none is queued).
    /// </summary>
    public static class Ui
    {
        private static Control context;
        private static readonly List<string> messages = new List<string>();
        private static readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        private static readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
        private static readonly HashSet<Form> handled = new HashSet<Form>();
        private static readonly StringWriter renderer = new StringWriter();

        private static readonly object started = new object();

        // Started on first use rather than in a static constructor, so that the UI thread can
        // use this class while the test thread waits for it.
        private static void Begin()
        {
            lock (started)
            {
                if (context != null)
                    return;
                Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");
                Console.SetOut(TextWriter.Synchronized(renderer));
                ManualResetEventSlim ready = new ManualResetEventSlim();
                Control ui = null;
                Thread thread = new Thread(() =>
                {
                    ui = new Control();
                    ui.CreateControl();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += AnswerDialogs;
                    timer.Start();
                    ready.Set();
                    Application.Run();
                });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.Wait();
                context = ui;
            }
        }

        /// <summary>A MainForm started in a new, empty per-user folder, or in the given one.</summary>
        public static MainForm Start(string configdir = null)
        {
            configdir = configdir ?? NewFolder();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configdir);
            lock (messages)
                messages.Clear();
            MainForm form = Do(() => new MainForm());
            Do(() => form.Show());
            return form;
        }

        /// <summary>Closes the form as the program's exit does: ApplicationExit disconnects first.</summary>
        public static void Stop(MainForm form)
        {
            Do(() =>
            {
                Call(form, "ApplicationExit", null, EventArgs.Empty);
                form.Close();
            });
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gp-pv1d-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string ConfigDir
        {
            get { return Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"); }
        }

        public static T Do<T>(Func<T> f)
        {
            Begin();
            return (T)context.Invoke(f);
        }

        public static void Do(Action a)
        {
            Begin();
            context.Invoke(a);
        }

        /// <summary>Waits until the condition, read on the UI thread, holds.</summary>
        public static void Wait(Func<bool> condition, int milliseconds = 5000, string what = "condition")
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!Do(condition))
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        public static void WaitMessage(string text, int milliseconds = 5000)
        {
            Wait(() => Messages().Exists(m => m.Contains(text)), milliseconds, "message " + text);
        }

        public static List<string> Messages()
        {
            lock (messages)
                return new List<string>(messages);
        }

        public static void Answer(DialogResult result)
        {
            lock (answers)
                answers.Enqueue(result);
        }

        /// <summary>Runs the handler on the next dialog of this type that opens.</summary>
        public static void OnDialog<T>(Action<T> handler) where T : Form
        {
            lock (handlers)
                handlers[typeof(T)] = f => handler((T)f);
        }

        /// <summary>Lines the renderer stand-in printed since the last call.</summary>
        public static string[] RendererLines()
        {
            lock (renderer)
            {
                string text = renderer.ToString();
                renderer.GetStringBuilder().Clear();
                return text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private static void AnswerDialogs(object sender, EventArgs e)
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
                forms.Add(f);
            foreach (Form f in forms)
            {
                if (!f.Visible || handled.Contains(f))
                    continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    handled.Add(f);
                    lock (messages)
                        messages.Add((string)Get(f, "msgbox_text"));
                    DialogResult result = DialogResult.OK;
                    lock (answers)
                        if (answers.Count > 0)
                            result = answers.Dequeue();
                    bool yesno = (MessageBoxButtons)Get(f, "msgbox_buttons") == MessageBoxButtons.YesNo;
                    f.DialogResult = result == DialogResult.OK && yesno ? DialogResult.Yes : result;
                    continue;
                }
                Action<Form> handler = null;
                lock (handlers)
                    if (handlers.TryGetValue(f.GetType(), out handler))
                        handlers.Remove(f.GetType());
                if (handler != null)
                {
                    // Run from the message queue, not inside the tick, so that the dialogs it
                    // opens in turn are answered by later ticks.
                    handled.Add(f);
                    f.BeginInvoke(handler, f);
                }
            }
        }

        /// <summary>A private field of the program's object, as the program itself reads it.</summary>
        public static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        /// <summary>Calls a private method of the program's object, as its event wiring does.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }
    }
}
