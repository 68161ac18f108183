using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace DalveVex.Tests
{
    /// <summary>
    /// Starts the main window as Program.Main does, on a fresh copy of the sample dictionary, and
    /// answers the message boxes and dialogs that a command opens.
    /// </summary>
    static class TestApp
    {
        public static string BinDir => Path.GetDirectoryName(typeof(Form1).Assembly.Location);

        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "dv-" + Guid.NewGuid().ToString("N") + extension);
        }

        // A transcription as the program reads it: Shift_JIS text.
        public static string Transcription(string text)
        {
            string path = TempFile(".txt");
            File.WriteAllText(path, text, System.Text.Encoding.GetEncoding("Shift_JIS"));
            return path;
        }

        public static string CopyOfDictionary()
        {
            string dict = TempFile(".db");
            File.Copy(Path.Combine(BinDir, "swdic.db"), dict);
            return dict;
        }

        public static Form1 Start()
        {
            // Every setting back to its default (a dialog's OK may have saved others before).
            Properties.Settings settings = Properties.Settings.Default;
            foreach (SettingsProperty p in settings.Properties)
                settings[p.Name] = TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
            Properties.Settings.Default.DefaultDictPath = CopyOfDictionary();
            Form1 form = new Form1();
            ReadingTables(form.Show);
            return form;
        }

        static readonly FieldInfo SpellingTable = typeof(Db).GetField("_spellingTable", BindingFlags.NonPublic | BindingFlags.Static);

        // Runs an action that makes Db read its tables again, and waits for the spelling table,
        // which Db reads in the background.
        public static void ReadingTables(Action action)
        {
            object before = SpellingTable.GetValue(null);
            action();
            for (int i = 0; i < 200 && (SpellingTable.GetValue(null) == null || SpellingTable.GetValue(null) == before); i++)
                Thread.Sleep(50);
        }

        /// <summary>
        /// Runs the action; every window it opens besides the main one is handed to answer, or
        /// closed. Returns the texts of the message boxes shown.
        /// </summary>
        public static List<string> Run(Action action, Action<Form> answer = null)
        {
            List<string> messages = new List<string>();
            // Each window is answered once; one whose answer has returned is closed.
            HashSet<Form> answered = new HashSet<Form>();
            HashSet<Form> answering = new HashSet<Form>();
            Exception failure = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(All(Application.OpenForms)))
                {
                    if (f is Form1 || !f.Visible || answering.Contains(f))
                        continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                        messages.Add((string)text.GetValue(f));
                    if (text == null && answer != null && answered.Add(f))
                    {
                        // Posted, so that the timer goes on answering the windows the answer opens.
                        answering.Add(f);
                        f.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                answer(f);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                            }
                            answering.Remove(f);
                        }));
                    }
                    else
                        f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
                throw new TargetInvocationException(failure);
            return messages;
        }

        static IEnumerable<Form> All(FormCollection forms)
        {
            foreach (Form f in forms)
                yield return f;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
        }
    }
}
