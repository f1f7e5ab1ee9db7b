using System;
using System.Globalization;
using System.Reflection;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// Gives the text of a resource id. A provider that is set answers first, then the texts that
    /// ship with the library (Texts.resx); an id without a text comes back as the id itself.
    /// </summary>
    public static class ResourceManager
    {
        private const string TextsBaseName = "Steentoets.Data.Infrastructure.Texts";

        private static readonly System.Resources.ResourceManager texts =
            new System.Resources.ResourceManager(TextsBaseName, typeof(ResourceManager).Assembly);

        public static Func<string, CultureInfo, string> ResourceProvider { get; set; }

        public static string GetResourceString(string id)
        {
            return GetText(texts, id);
        }

        public static string GetResourceString(Assembly assembly, string id)
        {
            return GetText(assembly == typeof(ResourceManager).Assembly ? texts : new System.Resources.ResourceManager(TextsBaseName, assembly), id);
        }

        private static string GetText(System.Resources.ResourceManager manager, string id)
        {
            var culture = CultureInfo.CurrentUICulture;
            var text = ResourceProvider != null ? ResourceProvider(id, culture) : null;
            return text ?? manager.GetString(id, culture) ?? id;
        }
    }
}
