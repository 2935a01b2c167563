using ObdeNix.ALPR.Interface;
using ObdeNix.ALPR.UserControls.Base;
using ObdeNix.ALPR.UserControls.Models.Setting;
using ObdeNix.ALPR.UserControls.ViewModels.ALPR;
using ObdeNix.ALPR.UserControls.ViewModels.Common;
using ObdeNix.ALPR.UserControls.ViewModels.Playback;
using ObdeNix.ALPR.UserControls.ViewModels.Setting;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ObdeNix.Tests
{
    /// <summary>
    /// Runs test bodies on one long-lived UI thread, as the programs run their forms.
    /// </summary>
    static class Ui
    {
        static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (Action action in _queue.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _queue.Add(() => { try { body(); } catch (Exception ex) { error = ex; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Runs a program until it ends, on a thread of its own (the quit message it leaves behind
        /// would end the next dialog of the shared UI thread), and answers its dialogs.
        /// </summary>
        public static List<string> RunProgram(Type form, string[] args, params Action<Form>[] answers)
        {
            Exception error = null;
            List<string> seen = null;
            var thread = new Thread(() =>
            {
                try { seen = Dialogs.Answer(() => form.Assembly.EntryPoint.Invoke(null, new object[] { args }), answers); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception(error.Message, error);
            return seen;
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Static).Invoke(target, args);
        }

        public static void DoEvents(int milliseconds = 300)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; Thread.Sleep(10)) Application.DoEvents();
        }

        public static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(child => (child is T ? new[] { (T)child } : new T[0]).Concat(All<T>(child)));
        }
    }

    /// <summary>
    /// Answers, in turn, each modal dialog shown while an action runs, and keeps their texts.
    /// </summary>
    static class Dialogs
    {
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal && form.Visible && handled.Add(form)).ToList())
                {
                    seen.Add(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string ?? form.Text);
                    (seen.Count <= answers.Length ? answers[seen.Count - 1] : Cancel)(form);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        public static void Cancel(Form form) => form.DialogResult = DialogResult.Cancel;
        public static void Yes(Form form) => form.DialogResult = DialogResult.Yes;

        public static Action<Form> Enter(params string[] texts)
        {
            return form =>
            {
                var textBoxes = Ui.All<TextBox>(form).ToList();
                for (int i = 0; i < texts.Length; i++) textBoxes[i].Text = texts[i];
                form.DialogResult = DialogResult.OK;
            };
        }
    }

    static class Client
    {
        public static string Bin => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The command lines of the activation windows started since the last call; they are closed.
        /// </summary>
        public static List<string> TakeActivationWindows()
        {
            var found = new List<string>();
            Thread.Sleep(300);
            foreach (string dir in Directory.GetDirectories("/proc").Where(dir => char.IsDigit(Path.GetFileName(dir)[0])))
            {
                string commandLine;
                try { commandLine = File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' '); } catch (Exception) { continue; }
                if (!commandLine.Contains("ObdeNix.LicenseKey.Activation.exe")) continue;
                found.Add(commandLine);
                try { System.Diagnostics.Process.GetProcessById(int.Parse(Path.GetFileName(dir))).Kill(); } catch (Exception) { }
            }
            return found;
        }

        /// <summary>
        /// Default settings: no setting files beside the client.
        /// </summary>
        public static void ResetSettings()
        {
            File.Delete(AppSettingViewModel.Instance.FilePath);
            File.Delete(UserAndSecuritySettingViewModel.Instance.FilePath);
            Global.InitializeAll();
        }

        /// <summary>
        /// A client window built past its licence check, which refuses here: the construction runs as a
        /// user's does, then the steps after the check run as MainForm's InitializeAll orders them.
        /// The windows of earlier tests are disposed first, and the view models build new views.
        /// </summary>
        public static MainForm CreateBehindLicenceCheck(params string[] args)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList()) open.Dispose();
            foreach (object viewModel in new object[] { ALPRViewModel.Instance, PlaybackViewModel.Instance })
            {
                typeof(MainViewModel).GetField("_view", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(viewModel, null);
            }
            var form = new MainForm(args);
            TakeActivationWindows();
            form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form,
                typeof(MainForm).GetMethod("MainForm_CloseFormLoaded", BindingFlags.Instance | BindingFlags.NonPublic));
            Ui.Call(form, "InitializeFont");
            Global.InitializeAll();
            foreach (string step in new[] { "InitializeHeader", "InitializeNavItems", "InitializeStyles", "SetMaximumSize" }) Ui.Call(form, step);
            PlaybackViewModel.Instance.Initialize();
            Ui.Call(form, "AssignEventHandler");
            return form;
        }

        /// <summary>
        /// Shows a client window built past the licence check over the default settings, changed by
        /// the given action and saved.
        /// </summary>
        public static MainForm ShowBehindLicenceCheck(Action<AppSetting> change = null)
        {
            ResetSettings();
            if (change != null)
            {
                change(AppSettingViewModel.Instance.Setting);
                AppSettingViewModel.Instance.SaveSettingForce();
            }
            var form = CreateBehindLicenceCheck();
            form.Show();
            return form;
        }

        public static string LogFile => Directory.GetFiles(Path.Combine(Bin, "Logs")).OrderBy(file => file).Last();

        public static void PressKey(Form form, Keys keyData)
        {
            Ui.Call(form, "ProcessCmdKey", new Message(), keyData);
        }
    }
}
