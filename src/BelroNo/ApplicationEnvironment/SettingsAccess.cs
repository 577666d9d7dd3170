using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;

using BelroNo.Globals;
using BelroNo.FileTools;

using Microsoft.Extensions.Configuration;

namespace BelroNo.ApplicationEnvironment
{
    /// <summary>
    /// Bündelt Settings aus "appSettings", "[appname].dll.config" bzw.
    /// "[appname].exe.config" und "appsettings.json".
    /// Stellt die Werte über "IGetStringValue" zur Verfügung.
    /// </summary>
    public class SettingsAccess : IGetStringValue
    {
        /// <summary>
        /// Lesender Zugriff auf Settings-Paare.
        /// </summary>
        public Dictionary<string, string> Settings { get; private set; }

        /// <summary>
        /// Sucht den Wert für den angegebenen Key und gib ihn als string oder 
        /// defaultValue zurück, falls der Key nicht existiert.
        /// </summary>
        /// <param name="key">Key zum gewünschten Wert.</param>
        /// <param name="defaultValue">Fallback, falls der Key nicht als Setting vorhanden ist.</param>
        /// <returns>Wert für den angegebenen Key als string oder
        /// defaultValue, falls der Key [noch] nicht als Setting vorhanden ist.</returns>
        public string GetStringValue(string key, string defaultValue)
        {
            string result = defaultValue;
            // A null key makes ContainsKey throw an ArgumentNullException instead of returning
            // defaultValue.
            if ((this.Settings != null) && (this.Settings.ContainsKey(key)))
            {
                result = this.Settings[key];
            }
            return result;
        }

        /// <summary>
        /// Gibt alle gefundenen Werte für einen Key als Array zurück oder, falls der
        /// Key nicht vorhanden ist, das angegebene defaultValues-Array.
        /// </summary>
        /// <param name="key">Key zum/n gewünschten Wert(en).</param>
        /// <param name="defaultValues">Fallback-Array, falls der Key nicht als Setting vorhanden ist.</param>
        /// <returns>Wert(e) für den angegebenen Key als string-Array oder
        /// das angegebene Fallback-Array, falls der Key nicht als Setting vorhanden ist.</returns>
        public string[] GetStringValues(string key, string[] defaultValues)
        {
            // Null serves as the "not found" marker. A key that exists but holds null also yields
            // defaultValues.
            string? singleValue = this.GetStringValue(key, null!);
            if (singleValue != null)
            {
                // Each key maps to one string, so the result array never holds more than one
                // element.
                return new string[] { singleValue };
            }
            return defaultValues;
        }

        /// <summary>
        /// Für Trace: Liste der Herkunftsangaben der gefundenen Settings.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Liest Settings aus "appSettings", "[appname].dll.config" bzw. "[appname].exe.config"
        /// und "appsettings.json" ein.
        /// Bei Doppeldefinitionen haben die zuerst gefundenen Settings Vorrang vor den späteren:
        /// zuerst die AppSettings, danach die Settings aus [appname].config, zuletzt die Settings aus appsettings.json
        /// </summary>
        public SettingsAccess()
        {
            this.Description = "Settings";
            // The separator is ": " before the first source and "+" after it, so the description
            // reads like "Settings: app+MyApp.dll.config+appsettings.json".
            string trace = ": ";
            this.Settings = new Dictionary<string, string>();

            NameValueCollection appSettings = System.Configuration.ConfigurationManager.AppSettings;
            // Settings aus der zum Projekt gehörigen app.Config einlesen:
            if (appSettings.Count > 0)
            {
                this.Description += trace + "app";
                trace = "+";
                foreach (string? key in appSettings.Keys)
                {
                    if (key != null)
                    {
                        // The table is still empty here and appSettings keys are unique, so Add
                        // cannot hit a duplicate. A value may still be null.
                        this.Settings.Add(key, appSettings[key]!);
                    }
                }
            }
            // Settings aus [appname].dll.config oder [appname].exe.config einlesen.
            string? name = Assembly.GetEntryAssembly()?.GetName().Name;
            if (name != null)
            {
                // The .dll.config file takes precedence. The .exe.config file is only tried when
                // no .dll.config exists, so at most one of the two is read.
                string configPath = String.Format("{0}.dll.config", name);
                // The relative path is resolved against the current working directory.
                if (!File.Exists(configPath))
                {
                    configPath = String.Format("{0}.exe.config", name);
                }
                if (File.Exists(configPath))
                {
                    this.Description += trace + Path.GetFileName(configPath);
                    trace = "+";
                    Dictionary<string, string> xmlSettings = new XmlAccess(configPath).Settings;
                    if (xmlSettings.Count > 0)
                    {
                        foreach (string key in xmlSettings.Keys)
                        {
                            // Keys already taken from appSettings keep their value, so the first
                            // source found wins.
                            if (!this.Settings.ContainsKey(key))
                            {
                                this.Settings.Add(key, xmlSettings[key]);
                            }
                        }
                    }
                }
            }
            // Settings aus appsettings.json für .NetCore-Lösungen einlesen.
            string configFileName = "appsettings.json";
            if (File.Exists(configFileName))
            {
                this.Description += trace + Path.GetFileName(configFileName);
                IConfigurationBuilder builder = new ConfigurationBuilder()
                                                        .AddJsonFile(Path.GetFullPath(configFileName));
                IConfigurationRoot configurationRoot = builder.Build();
                // Only top-level entries are visited. Nested JSON objects are not flattened into
                // "a:b" keys.
                IEnumerable<IConfigurationSection> sections = configurationRoot.GetChildren();
                foreach (IConfigurationSection grp in sections)
                {
                    // An appSettings or [appname].config entry with the same key overrides the
                    // JSON value.
                    if (!this.Settings.ContainsKey(grp.Key))
                    {
                        // A section that has children has a null Value, so its key is stored with
                        // null.
                        this.Settings.Add(grp.Key, grp.Value!);
                    }
                }
            }
        }
    }
}
