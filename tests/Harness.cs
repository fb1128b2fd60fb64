using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using RalvoVik.Classes;
using SysStartUpHelper;

// The program keeps its settings in statics and drives one window, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RalvoVik.Tests
{
    /// <summary>
    /// Builds and reads stand-in PST files through the stand-in's own API.
    /// </summary>
    internal static class Stores
    {
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pvtests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Creates a store; each folder is "Inbox" or "Inbox\Sub", given with its container class and items.</summary>
        public static string Make(string path, params (string folder, string containerClass, MapiMessage[] items)[] folders)
        {
            using (PersonalStorage pst = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                foreach (var f in folders)
                {
                    FolderInfo folder = pst.RootFolder;
                    foreach (string part in f.folder.Split('\\'))
                        folder = folder.AddSubFolder(part);
                    folder.ContainerClass = f.containerClass;
                    foreach (MapiMessage item in f.items)
                        folder.AddMessage(item);
                }
            }
            return path;
        }

        public static MapiMessage Mail(string subject, string from = "sender@example.com", DateTime? sent = null)
        {
            DateTime when = sent ?? new DateTime(2024, 5, 1, 10, 0, 0);
            return new MapiMessage
            {
                MessageClass = "IPM.Note", Subject = subject, Body = "Body of " + subject,
                SenderName = "Sender", SenderEmailAddress = from, DisplayTo = "to@example.com",
                ClientSubmitTime = when, DeliveryTime = when, InternetMessageId = "<" + Guid.NewGuid().ToString("N") + "@example.com>"
            };
        }

        public static MapiMessage Item(string messageClass, string subject, params (string name, string value)[] properties)
        {
            MapiMessage item = new MapiMessage { MessageClass = messageClass, Subject = subject, Body = "Body of " + subject };
            foreach (var p in properties)
                item.Properties[p.name] = p.value;
            return item;
        }

        /// <summary>Every folder below the root by its path ("Inbox", "a.pst\Top of Personal Folders\Inbox", ...) with its items' subjects.</summary>
        public static Dictionary<string, List<string>> Read(string path)
        {
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            using (PersonalStorage pst = PersonalStorage.FromFile(path))
                Walk(pst.RootFolder, "", result);
            return result;
        }

        private static void Walk(FolderInfo folder, string prefix, Dictionary<string, List<string>> result)
        {
            foreach (FolderInfo sub in folder.GetSubFolders())
            {
                string name = prefix == "" ? sub.DisplayName : prefix + "\\" + sub.DisplayName;
                result[name] = sub.EnumerateMapiMessages().Select(m => m.Subject).ToList();
                Walk(sub, name, result);
            }
        }

        public static List<string> AllSubjects(string path)
        {
            return Read(path).Values.SelectMany(s => s).ToList();
        }
    }

    /// <summary>
    /// The program's window as Program.Main makes it (licence check, then MainForm), with its
    /// alerts answered and its dialogs handled by the test.
    /// </summary>
    internal sealed class App : IDisposable
    {
        public readonly MainForm Form;
        public readonly List<string> Alerts = new List<string>();
        public DialogResult Answer = DialogResult.Yes;

        private readonly Timer boxes = new Timer { Interval = 20 };
        private readonly HashSet<Form> answered = new HashSet<Form>();

        public App()
        {
            boxes.Tick += (s, e) => AnswerBoxes();
            boxes.Start();
            bool isDemo = !StartUpHelper.IsActivated(Application.StartupPath + "\\CustomerDetails.pcf");
            Form = new MainForm(isDemo);
            Form.Show();
            Pump();
        }

        private static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public static T Get<T>(object owner, string name) { return (T)Field(owner.GetType(), name).GetValue(owner); }
        public static void Set(object owner, string name, object value) { Field(owner.GetType(), name).SetValue(owner, value); }
        public T Get<T>(string name) { return Get<T>(Form, name); }
        public void Set(string name, object value) { Set(Form, name, value); }

        /// <summary>Raises the control's Click as a user's click does, through the handlers the designer wired.</summary>
        public void Click(string control)
        {
            Component(control).GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(EventArgs) }, null)
                .Invoke(Component(control), new object[] { EventArgs.Empty });
            Pump();
        }

        /// <summary>Adds files or folders as the Add File and Add Folder dialogs hand them to the window.</summary>
        public void AddFiles(params string[] files)
        {
            Form.GetType().GetMethod("AddFiles", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, new object[] { files });
        }

        public object Component(string name) { return Field(Form.GetType(), name).GetValue(Form); }

        public void Tick(string checkBoxOrRadio, bool value = true)
        {
            object c = Component(checkBoxOrRadio);
            if (c is CheckBox box) box.Checked = value; else ((RadioButton)c).Checked = value;
            Pump();
        }

        public void Pump(int ms = 30)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(5); } while (DateTime.Now < end);
        }

        public bool WaitFor(Func<bool> condition, int timeoutMs = 60000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Pump(20);
            }
            return true;
        }

        /// <summary>
        /// Reads each message box shown (Mono's MessageBoxForm keeps its text in msgbox_text) into Alerts and
        /// clicks No when Answer says so and the box has it, else Yes or OK; on the box's own thread.
        /// </summary>
        private void AnswerBoxes()
        {
            foreach (Form box in Application.OpenForms.OfType<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible && answered.Add(f)).ToList())
            {
                Alerts.Add(Get<string>(box, "msgbox_text"));
                IButtonControl button = Answer == DialogResult.No && box.CancelButton != null ? box.CancelButton : box.AcceptButton;
                box.BeginInvoke((Action)button.PerformClick);
            }
        }

        /// <summary>Handles the next modal dialog of type T: the action fills it in and closes it.</summary>
        public void OnDialog<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        public void Dispose()
        {
            Form.Dispose();
            Pump();
            boxes.Dispose();
        }
    }
}
