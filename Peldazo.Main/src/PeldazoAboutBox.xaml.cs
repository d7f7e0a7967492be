/*
 * An about window whose text comes from the executing assembly's attributes, with XML data in the
 * "aboutProvider" resource as the fallback. Each text property goes through
 * CalculatePropertyValue, which reads the attribute's property by name. When that result is empty,
 * it runs an XPath query under ApplicationInfo instead. Version uses the assembly version first,
 * and the XML document is looked up once and then kept in xmlDoc. A hyperlink navigation starts a
 * process for the link's absolute URI.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Windows;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Xml;
using System.Reflection;
using System.IO;

namespace Peldazo.Main
{
    public partial class PeldazoAboutBox
    {
        /// <summary>
        /// Each name must equal a public property on the matching attribute type, for example Title
        /// on AssemblyTitleAttribute, because CalculatePropertyValue finds it by reflection.
        /// </summary>
        private const string propertyNameTitle = "Title";
        private const string propertyNameDescription = "Description";
        private const string propertyNameProduct = "Product";
        private const string propertyNameCopyright = "Copyright";
        private const string propertyNameCompany = "Company";
        private const string xPathRoot = @"ApplicationInfo/";
        private const string xPathTitle = xPathRoot + "Title";
        private const string xPathVersion = xPathRoot + "Version";
        private const string xPathDescription = xPathRoot + "Description";
        private const string xPathProduct = xPathRoot + "Product";
        private const string xPathCopyright = xPathRoot + "Copyright";
        private const string xPathCompany = xPathRoot + "Company";
        private const string xPathLink = xPathRoot + "Link";
        private const string xPathLinkUri = xPathRoot + "Link/@Uri";
        private XmlDocument xmlDoc;

        /// <summary>
        /// Being protected, outside code must use the overload that takes an owner.
        /// InitializeComponent loads the XAML that holds the resource searched later.
        /// </summary>
        protected PeldazoAboutBox()
        {
            this.InitializeComponent();
        }

        public PeldazoAboutBox(Window parent)
            : this()
        {
            // Owner makes the about box belong to the given window, so it stays above that window
            // and is minimized and closed with it.
            this.Owner = parent;
        }

        void hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Null or empty URIs are left unhandled. Otherwise the event is marked handled after
            // starting the process, so the Hyperlink does not navigate on its own.
            if (null != e.Uri && !String.IsNullOrEmpty(e.Uri.OriginalString))
            {
                String target = e.Uri.AbsoluteUri;
                System.Diagnostics.Process.Start(new ProcessStartInfo(target));
                e.Handled = true;
            }
        }

        #region Public properties
        public string ProductTitle
        {
            get
            {
                string result = this.CalculatePropertyValue<AssemblyTitleAttribute>(propertyNameTitle, xPathTitle);
                if (string.IsNullOrEmpty(result))
                {
                    // With no title, this falls back to the assembly's file name: a CodeBase
                    // ending in /Peldazo.exe gives Peldazo.
                    result = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
                }
                return result;
            }
        }
        public string Version
        {
            get 
            {
                string result = String.Empty;
                // The XML Version node is read only when GetName() reports no version.
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                if (null != version)
                {
                    result = version.ToString();
                }
                else
                {
                    result = this.GetLogicalResourceString(PeldazoAboutBox.xPathVersion);
                }
                return result;
            }        
        }
        public string Description
        {
            get
            {
                return this.CalculatePropertyValue<AssemblyDescriptionAttribute>(propertyNameDescription, xPathDescription);
            }
        }
        public string Product
        {
            get
            {
                return this.CalculatePropertyValue<AssemblyProductAttribute>(propertyNameProduct, xPathProduct);            
            }
        }
        public string Copyright
        {
            get
            {
                return this.CalculatePropertyValue<AssemblyCopyrightAttribute>(propertyNameCopyright, xPathCopyright);                        
            }
        }
        public string Company
        {
            get 
            {
                return this.CalculatePropertyValue<AssemblyCompanyAttribute>(propertyNameCompany, xPathCompany);                                                
            }
        }
        public string LinkText
        {
            get
            {
                return this.GetLogicalResourceString(PeldazoAboutBox.xPathLink);
            }
        }
        public string LinkUri
        {
            get
            {
                return this.GetLogicalResourceString(PeldazoAboutBox.xPathLinkUri);
            }
        }
        #endregion

        #region Private methods
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery)
        {
            string result = string.Empty;
            // Passing false reads only attributes declared on the assembly itself, and only the
            // first attribute of type T is used.
            Object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);
            if (attributes.Length > 0)
            {
                T attrib = (T)attributes[0];
                // The lookup uses the attribute's runtime type and needs a public instance
                // property with exactly this name.
                PropertyInfo propertyInfo = attrib.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (null != propertyInfo)
                {
                    // The as cast leaves result null for a non-string value. Null is not equal to
                    // string.Empty, so such a result skips the XML fallback.
                    result = propertyInfo.GetValue(attributes[0], null) as string;
                }
            }
            // Example: with no AssemblyCompanyAttribute, result stays empty, so the
            // ApplicationInfo/Company node is read instead.
            if (result == string.Empty)
            {
                result = this.GetLogicalResourceString(xpathQuery);
            }
            return result;
        }
        #endregion

        #region Protected Methods
        protected virtual XmlDocument ResourceXmlDocument
        {
            get
            {
                // The document is kept after the first successful lookup. While the resource is
                // missing, each call searches again and returns null.
                if (null == this.xmlDoc)
                {
                    // TryFindResource searches this element and its resource ancestors, and
                    // returns null instead of throwing when the key is absent.
                    XmlDataProvider xmlDataProvider = this.TryFindResource("aboutProvider") as XmlDataProvider;
                    if (null != xmlDataProvider)
                    {
                        this.xmlDoc = xmlDataProvider.Document;
                    }
                }
                return this.xmlDoc;
            }
        }
        /// <summary>
        /// Returns an empty string when there is no document or no node matches, so callers never
        /// get null from here.
        /// </summary>
        protected virtual string GetLogicalResourceString(string xpathQuery)
        {
            string resourceValue = string.Empty;
            XmlDocument xmlDoc = this.ResourceXmlDocument;
            if (null != xmlDoc)
            {
                XmlNode node = xmlDoc.SelectSingleNode(xpathQuery);
                if (null != node)
                {
                    // Attribute nodes such as Link/@Uri yield their value; element nodes yield
                    // their combined inner text.
                    if (node is XmlAttribute)
                    {
                        resourceValue = node.Value;
                    }
                    else
                    {
                        resourceValue = node.InnerText;
                    }
                }
            }
            return resourceValue;
        }
        #endregion


    }
}
