using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using SDSWorkshop.Control;
using SDSWorkshop.GUI;
using Xunit;

// The program keeps its objects in one GlobalObjects, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SDSWorkshop.Tests
{
    /// <summary>
    /// Starts the program afresh as its Main joins it, and clicks through it as a user would.
    /// </summary>
    public static class Workshop
    {
        public static readonly List<string> Messages = new List<string>();

        public static MainForm Start()
        {
            typeof(GlobalObjects).GetField("TheRef", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Messages.Clear();
            MainForm.ShowMessage = Messages.Add;
            MainForm main = Program.Start();
            main.Show();
            return main;
        }

        public static GlobalObjects Objects
        {
            get { return GlobalObjects.instance(); }
        }

        /// <summary>
        /// Brings the button's panel to the front, as the user does, and clicks it.
        /// </summary>
        public static void Click(Button button)
        {
            for (System.Windows.Forms.Control c = button.Parent; c != null; c = c.Parent)
            {
                TabPage page = c as TabPage;
                if (page != null)
                    ((TabControl)page.Parent).SelectedTab = page;
            }
            button.PerformClick();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }
    }
}
