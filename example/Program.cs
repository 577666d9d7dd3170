using System;

using BelroNo.Globals;

namespace BelroNo.ApplicationEnvironment.Example
{
    /// <summary>
    /// Reads the example's settings and the properties of an object of its own.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Name of the example's own object.
        /// </summary>
        public string Name { get; set; } = "example";

        /// <summary>
        /// Size of the example's own object.
        /// </summary>
        public int Size { get; set; } = 42;

        /// <summary>
        /// Prints where the settings come from, some values, and some properties.
        /// </summary>
        public static void Main()
        {
            IGetStringValue settings = new SettingsAccess();
            Console.WriteLine(settings.Description);
            foreach (string key in new[] { "Greeting", "Colour", "Size" })
            {
                Console.WriteLine("{0} = {1}", key, settings.GetStringValue(key, "(none)"));
            }

            PropertyAccess properties = new PropertyAccess(new Program());
            Console.WriteLine(properties.Description);
            Console.WriteLine("Name = {0}", properties.GetStringValue("Name", "(none)"));
            Console.WriteLine("Size = {0}", properties.GetValue("Size", 0));
            Console.WriteLine("Missing = {0}", properties.GetStringValue("Missing", "(none)"));
        }
    }
}
