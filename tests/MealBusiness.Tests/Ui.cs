using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Obneza.Generic;

namespace MealBusiness.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: opens them, types into their boxes, clicks
    /// their buttons and answers the message boxes they show (Mono's MessageBoxForm).
    /// </summary>
    public static class Ui
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static T Open<T>(T form) where T : Form
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Fields | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
            throw new ArgumentException(name);
        }

        public static void Type(Form form, string box, string text)
        {
            object control = Field(form, box);
            if (control is UserlabeltextboxEx)
            {
                ((UserlabeltextboxEx)control).textBox1.Text = text;
            }
            else
            {
                ((Control)control).Text = text;
            }
        }

        public static string Text(Form form, string box)
        {
            object control = Field(form, box);
            return control is UserlabeltextboxEx ? ((UserlabeltextboxEx)control).textBox1.Text : ((Control)control).Text;
        }

        /// <summary>
        /// Clicks the button and returns the texts of the message boxes it showed, each answered
        /// with the answer given (OK for a plain message).
        /// </summary>
        public static List<string> Click(Form form, string button, DialogResult answer = DialogResult.OK)
        {
            return Answering(answer, () => ((Button)Field(form, button)).PerformClick());
        }

        /// <summary>
        /// The message lists of the clicks under way, innermost last: a message box is answered
        /// by the innermost click (one made in a dialog that an outer click opened).
        /// </summary>
        private static readonly List<List<string>> listening = new List<List<string>>();

        public static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                if (listening[listening.Count - 1] != messages)
                {
                    return;
                }
                foreach (Form open in new List<Form>(EnumerateOpenForms()))
                {
                    if (open.GetType().Name == "MessageBoxForm" && open.Visible)
                    {
                        messages.Add((string)Field(open, "msgbox_text"));
                        open.DialogResult = (MessageBoxButtons)Field(open, "msgbox_buttons") == MessageBoxButtons.OK ? DialogResult.OK : answer;
                    }
                }
            };
            timer.Start();
            listening.Add(messages);
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                listening.Remove(messages);
                timer.Stop();
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// Runs open, which shows a modal T, drives the T as it shows, then closes it if drive
        /// left it open; an assertion that fails in drive fails the caller.
        /// </summary>
        public static void WhileShown<T>(Action open, Action<T> drive) where T : Form
        {
            Exception error = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form shown in new List<Form>(EnumerateOpenForms()))
                {
                    if (shown is T && shown.Visible)
                    {
                        timer.Stop();
                        try
                        {
                            drive((T)shown);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        if (!shown.IsDisposed && shown.Visible)
                        {
                            shown.Close();
                        }
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                open();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        private static IEnumerable<Form> EnumerateOpenForms()
        {
            foreach (Form open in Application.OpenForms)
            {
                yield return open;
            }
        }
    }
}
