/*
 * Reads the communication templates from an XML file embedded in the business assembly under the
 * manifest name "ELRALIN.Business.CommunicationTemplates.xml". GetTemplate returns the body of the
 * one template whose Name matches, and GetTemplates returns every template as a name-to-body
 * dictionary. Each call opens and parses the resource again, and nothing is kept between calls.
 */
namespace ELRALIN.Business
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// The communication template parser.
    /// </summary>
    public static class CommunicationTemplateParser
    {
        /// <summary>
        /// The get template.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The template value.</returns>
        public static string GetTemplate(string name)
        {
            // Callers get this empty string when no template has the requested name.
            string templateBody = string.Empty;

            // GetManifestResourceStream returns null when no resource has this exact name, and the
            // StreamReader constructor then throws ArgumentNullException.
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ELRALIN.Business.CommunicationTemplates.xml");
            System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            XElement xmlContent = XElement.Load(reader);

            // Descendants searches at any depth, and string.Equals compares ordinally and
            // case-sensitively, so "welcome" does not match "Welcome". If two templates share a
            // name, the first one in document order wins.
            XElement singleTemplate = xmlContent.Descendants("CommunicationTemplate").FirstOrDefault(t => t.Elements("Name").Where(e => e.Value.Equals(name)).Any());

            if (singleTemplate != null)
            {
                // A matched template must have a Template child element.
                templateBody = singleTemplate.Element("Template").Value;
            }

            return templateBody;
        }

        /// <summary>
        /// The get template.
        /// </summary>
        /// <returns>
        /// The templates.
        /// </returns>
        public static Dictionary<string, string> GetTemplates()
        {
            Dictionary<string, string> templateValues = new Dictionary<string, string>();
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ELRALIN.Business.CommunicationTemplates.xml");
            System.IO.StreamReader reader = new System.IO.StreamReader(stream);
            XElement xmlContent = XElement.Load(reader);

            IEnumerable<XElement> allTemplates =
                from template in xmlContent.Descendants("CommunicationTemplate")
                select template;

            foreach (XElement template in allTemplates)
            {
                try
                {
                    // Dictionary.Add throws ArgumentException when a Name appears twice. A
                    // template without a Name or Template child throws NullReferenceException.
                    templateValues.Add(template.Element("Name").Value, template.Element("Template").Value);
                }
                catch (Exception)
                {
                    // A bare throw rethrows the exception and keeps its original stack trace.
                    throw;
                }
            }

            return templateValues;
        }
    }
}
