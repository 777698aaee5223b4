using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RalriTec.Forms;
using Xunit;

namespace RalriTec.Tests
{
    /// <summary>Part A: start and shell.</summary>
    public class StartTests
    {
        private static void runProgram(params string[] args)
        {
            typeof(RalriTecFormSelector).Assembly.GetType("RalriTec.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        [Fact]
        public void StartOpensTheAdvancedWindowWithItsSixTabs()
        {
            Properties.Settings.Default.SettingBasicMode = false;
            int tabs = 0;
            using (DialogAnswers answers = new DialogAnswers("Yes"))
            {
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    RalriTecFormMainOld main = Ui.OpenForm<RalriTecFormMainOld>();
                    if (main == null || !main.Visible)
                    {
                        return;
                    }
                    timer.Stop();
                    tabs = Ui.Field<TabControl>(main, "tabControl").TabPages.Count;
                    main.Close();
                };
                timer.Start();
                runProgram();
                timer.Dispose();
            }
            Assert.Equal(6, tabs);
            Assert.Null(Ui.OpenForm<RalriTecFormSelector>());
        }
    }
}
