// Stand-in for the maker's ControlLibrary (not the maker's code): the base of every options page. A page binds its
// input controls to settings; loading, saving and restoring defaults then go through those bindings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ControlLibrary
{
    /// <summary>
    /// Each Bind call records a control, settings object and setting name. LoadOptionSettings
    /// copies every setting into its control. SaveOptionSettings writes the controls back,
    /// converting numeric input to the setting's type, and saves each distinct settings object
    /// once. RestoreDefaultOptionSettings parses every default string, saves, then reloads the
    /// controls.
    /// </summary>
    public class OptionDetailsUserControl : CommonControls.UserControls.UserControlBase
    {
        public enum MessageId { ERROR_STRING = 2, EVENT_ID_METHOD_ENTER = 16 }

        private readonly List<Tuple<Control, ApplicationSettingsBase, string>> bindings = new List<Tuple<Control, ApplicationSettingsBase, string>>();

        public OptionDetailsUserControl()
        {
            InitializeTreeNode();
        }

        /// <summary>The page's node in the options tree; its text is the page's title.</summary>
        public TreeNode TreeNodeDetails { get; protected set; }

        protected string DefaultTitle { get; set; } = string.Empty;

        protected virtual void InitializeTreeNode()
        {
            if (string.IsNullOrEmpty(DefaultTitle))
            {
                DefaultTitle = GetType().Name.Replace("OptionDetails", string.Empty).Replace("OptionsDetails", string.Empty).Replace("UserControl", string.Empty);
            }
            TreeNodeDetails = new TreeNode(DefaultTitle) { Name = "treeNode" + DefaultTitle.Replace(" ", string.Empty) };
            Title = DefaultTitle;
        }

        protected CheckBox NewCheckBox(string text, int x, int y, ApplicationSettingsBase settings, string settingName)
        {
            CheckBox checkBox = new CheckBox { Text = text, AutoSize = true, Location = new Point(x, y) };
            Bind(checkBox, settings, settingName);
            return checkBox;
        }

        protected CommonControls.Components.TextBoxNumericInput NewNumericInput(int x, int y, int minimum, int maximum, ApplicationSettingsBase settings, string settingName)
        {
            CommonControls.Components.TextBoxNumericInput input = new CommonControls.Components.TextBoxNumericInput
            {
                Location = new Point(x, y), Size = new Size(60, 20), Minimum = minimum, Maximum = maximum, DecimalPlaces = 0
            };
            Bind(input, settings, settingName);
            return input;
        }

        protected TextBox NewTextBox(int x, int y, ApplicationSettingsBase settings, string settingName)
        {
            TextBox textBox = new TextBox { Location = new Point(x, y), Size = new Size(150, 20) };
            Bind(textBox, settings, settingName);
            return textBox;
        }

        /// <summary>Shows and edits the setting in the control (a check box, a numeric input or a text box).</summary>
        protected void Bind(Control control, ApplicationSettingsBase settings, string settingName)
        {
            bindings.Add(Tuple.Create(control, settings, settingName));
        }

        public virtual void LoadOptionSettings()
        {
            foreach (var binding in bindings)
            {
                object value = binding.Item2[binding.Item3];
                if (binding.Item1 is CheckBox)
                {
                    ((CheckBox)binding.Item1).Checked = (bool)value;
                }
                else if (binding.Item1 is CommonControls.Components.TextBoxNumericInput)
                {
                    ((CommonControls.Components.TextBoxNumericInput)binding.Item1).Value = Convert.ToDecimal(value);
                }
                else
                {
                    binding.Item1.Text = Convert.ToString(value);
                }
            }
        }

        public virtual void SaveOptionSettings()
        {
            foreach (var binding in bindings)
            {
                Type type = binding.Item2.Properties[binding.Item3].PropertyType;
                if (binding.Item1 is CheckBox)
                {
                    binding.Item2[binding.Item3] = ((CheckBox)binding.Item1).Checked;
                }
                else if (binding.Item1 is CommonControls.Components.TextBoxNumericInput)
                {
                    binding.Item2[binding.Item3] = Convert.ChangeType(((CommonControls.Components.TextBoxNumericInput)binding.Item1).Value, type);
                }
                else
                {
                    binding.Item2[binding.Item3] = binding.Item1.Text;
                }
            }
            foreach (ApplicationSettingsBase settings in bindings.Select(b => b.Item2).Distinct())
            {
                settings.Save();
            }
        }

        /// <summary>Puts the page's settings back to their defaults and shows them.</summary>
        public virtual void RestoreDefaultOptionSettings()
        {
            foreach (var binding in bindings)
            {
                SettingsProperty property = binding.Item2.Properties[binding.Item3];
                binding.Item2[binding.Item3] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
            }
            foreach (ApplicationSettingsBase settings in bindings.Select(b => b.Item2).Distinct())
            {
                settings.Save();
            }
            LoadOptionSettings();
        }
    }
}
