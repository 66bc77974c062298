using System.Drawing;
using System.Reflection;

namespace TA.Common
{
    /// <summary>
    /// Common routines of the program
    /// </summary>
    public static class Routines
    {
        /// <summary>
        /// Returns the image of the embedded resource with the given name
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static Image GetImage(string resourceName)
        {
            return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName));
        }

        /// <summary>
        /// Returns the product title of the program
        /// </summary>
        /// <returns></returns>
        public static string GetProductTitle()
        {
            AssemblyProductAttribute product = (AssemblyProductAttribute)Assembly.GetExecutingAssembly().GetCustomAttribute(typeof(AssemblyProductAttribute));
            return product.Product;
        }
    }
}
