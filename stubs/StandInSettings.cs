// Stand-in support shared by the stand-ins of the maker's libraries (not the maker's code):
// the base of every library's Properties.Settings and DataManager. Values are kept per program version
// under the user's local application data, so that GetPreviousVersion and Upgrade work under Mono too.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace CommonLibrary
{
    /// <summary>
    /// Routes every setting of a derived settings class through one shared provider, which keeps
    /// one XML file per settings group in a folder named after the program version.
    /// GetPreviousVersion and Upgrade read that group's file from the newest older version folder
    /// that has one. Reset deletes the current version's file and reloads, so every setting falls
    /// back to its default.
    /// </summary>
    public abstract class StandInSettings : ApplicationSettingsBase
    {
        private static readonly VersionedSettingsProvider provider = new VersionedSettingsProvider();

        protected StandInSettings()
        {
            Providers.Add(provider);
            foreach (SettingsProperty property in Properties)
            {
                property.Provider = provider;
            }
        }

        /// <summary>Puts every setting back to its default and stores that (Mono's own Reset writes the old values back).</summary>
        public new void Reset()
        {
            provider.Reset(Context);
            Reload();
        }

        /// <summary>The value this setting had in the newest older version of the program, or null.</summary>
        public new object GetPreviousVersion(string propertyName)
        {
            SettingsPropertyValue value = provider.GetPreviousVersion(Context, Properties[propertyName]);
            return value == null ? null : value.PropertyValue;
        }
    }

    internal class VersionedSettingsProvider : SettingsProvider, IApplicationSettingsProvider
    {
        public VersionedSettingsProvider()
        {
            Initialize("VersionedSettingsProvider", new NameValueCollection());
        }

        public override string ApplicationName { get; set; }

        internal static string Root
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), entry.GetName().Name);
            }
        }

        private static Version CurrentVersion
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version; }
        }

        private static string fileOf(string folder, SettingsContext context)
        {
            return Path.Combine(folder, (string)context["GroupName"] + ".xml");
        }

        private static string currentFile(SettingsContext context)
        {
            return fileOf(Path.Combine(Root, CurrentVersion.ToString()), context);
        }

        private static string previousFile(SettingsContext context)
        {
            if (!Directory.Exists(Root))
            {
                return null;
            }
            return Directory.GetDirectories(Root)
                .Select(folder => { Version v; return Version.TryParse(Path.GetFileName(folder), out v) ? new { folder, v } : null; })
                .Where(x => x != null && x.v < CurrentVersion && File.Exists(fileOf(x.folder, context)))
                .OrderByDescending(x => x.v)
                .Select(x => fileOf(x.folder, context))
                .FirstOrDefault();
        }

        private static XElement read(string file)
        {
            return file != null && File.Exists(file) ? XElement.Load(file) : new XElement("settings");
        }

        private static SettingsPropertyValue valueFrom(XElement settings, SettingsProperty property)
        {
            XElement stored = settings.Elements("setting").FirstOrDefault(e => (string)e.Attribute("name") == property.Name);
            if (stored == null)
            {
                return null;
            }
            SettingsPropertyValue value = new SettingsPropertyValue(property);
            value.SerializedValue = stored.Value;
            value.IsDirty = false;
            return value;
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // Reads only this file, so values for application-scoped settings in the program's
            // .config file are never seen, unlike the .NET LocalFileSettingsProvider, which reads
            // them from there.
            XElement settings = read(currentFile(context));
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                values.Add(valueFrom(settings, property) ?? new SettingsPropertyValue(property));
            }
            return values;
        }

        /// <summary>
        /// Stores application-scoped settings as well as user-scoped ones, unlike the .NET
        /// LocalFileSettingsProvider, which writes only user-scoped values.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            string file = currentFile(context);
            XElement settings = read(file);
            foreach (SettingsPropertyValue value in collection)
            {
                if (value.UsingDefaultValue && !value.IsDirty)
                {
                    continue;
                }
                // A default value changed in place (a collection) keeps its old serialized form: serialize its current value.
                SettingsPropertyValue current = value.UsingDefaultValue ? new SettingsPropertyValue(value.Property) { PropertyValue = value.PropertyValue } : value;
                settings.Elements("setting").Where(e => (string)e.Attribute("name") == value.Name).Remove();
                settings.Add(new XElement("setting", new XAttribute("name", value.Name), current.SerializedValue as string ?? string.Empty));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            settings.Save(file);
        }

        public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
        {
            string file = previousFile(context);
            if (file == null || property == null)
            {
                return null;
            }
            return valueFrom(read(file), property);
        }

        public void Reset(SettingsContext context)
        {
            string file = currentFile(context);
            if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                SettingsPropertyValue previous = GetPreviousVersion(context, property);
                if (previous != null)
                {
                    // Mono serializes a value again from its deserialized object: read it before it is written.
                    object value = previous.PropertyValue;
                    previous.IsDirty = true;
                    values.Add(previous);
                }
            }
            if (values.Count > 0)
            {
                SetPropertyValues(context, values);
            }
        }
    }
}
