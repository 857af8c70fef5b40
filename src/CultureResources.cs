/*
 * Switches the interface language at run time: ChangeCulture sets the culture on the generated
 * resource class, then refreshes the application-level ObjectDataProvider keyed ResourcesInstance
 * so bindings re-read their strings in the new culture.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using QuaviRex;

namespace QuaviRex
{
    class CultureResources
    {
        private static ObjectDataProvider provider;
        public Properties.Resources GetResourceInstance()
        {
            return new Properties.Resources();
        }

        public static ObjectDataProvider ResourceProvider
        {
            get
            {
                // The lookup result is cached, and the lookup is retried on later calls while no
                // Application exists.
                if (provider == null && Application.Current != null)
                {
                    provider = (ObjectDataProvider)Application.Current.FindResource("ResourcesInstance");
                }
                return provider;
            }
        }

        public static void ChangeCulture(CultureInfo culture)
        {
            Properties.Resources.Culture = culture;

            ResourceProvider.Refresh();
        }
    }
}
