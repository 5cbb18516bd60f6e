using System;

namespace ClrLib.SelectModuleUI
{
    /// <summary>
    /// IPlugin implementation for mapping classes
    /// </summary>
    public class Plugin : IPlugin
    {
        public enum TypeEnum
        {
            MAPPER,
            IMPORTER
        }

        /// <summary>
        /// Typed interface used for communication
        /// </summary>
        public object Interface { get; set; }
        /// <summary>
        /// Type of Interface
        /// </summary>
        public TypeEnum Type { get; set; }

        /// <summary>
        /// Viewable name of the plugin - name of the implementing assembly
        /// </summary>
        public string Name =>
            Interface.GetType().Assembly.FullName.Split(',')[0];

        /// <summary>
        /// Method invokation for mapping classes
        /// </summary>
        /// <param name="sMethod">name</param>
        /// <param name="arguments">any params</param>
        /// <returns></returns>
        public object Invoke(string sMethod, object[] arguments)
        {
            // Finds a public method by name; a missing name or an overloaded name throws.
            return Interface.GetType().GetMethod(sMethod).Invoke(Interface, arguments);
        }
    }
}
