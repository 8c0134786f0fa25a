/*
 * Validates XML documents against XSD schemas that are loaded one file at a time. AddSchema reads
 * a schema file and keeps it only if reading raised no errors or warnings. IsValid then builds a
 * schema-validating reader over every kept schema and reads the document node by node. Both
 * methods start fresh Errors and Warnings lists, which the one ValidationEventHandler fills, so
 * the lists only reflect the latest call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using ELRALIN.Global;

namespace ELRALIN.ClientFramework.ApplicationProgrammingInterface
{
    /// <summary>
    /// Provides functionality for validating XML files against XSDs.
    /// </summary>
    public class XsdValidator
    {
        private List<XmlSchema> Schemas { get; set; }
        private List<string> Errors { get; set; }
        private List<string> Warnings { get; set; }

        public XsdValidator()
        {
            Schemas = new List<XmlSchema>();
        }

        /// <summary>
        /// Adds an XSD schema to the validation list.
        /// </summary>
        /// <param name="schemaFileLocation">File location of the XSD.</param>
        /// <returns>True if the XSD is valid, false if it isn't.</returns>
        public bool AddSchema(string schemaFileLocation)
        {
            if (string.IsNullOrEmpty(schemaFileLocation))
                return false;

            if (!File.Exists(schemaFileLocation))
                return false;

            Errors = new List<string>();
            Warnings = new List<string>();

            XmlSchema schema;
            using (FileStream fileStream = File.OpenRead(schemaFileLocation))
            {
                schema = XmlSchema.Read(fileStream, ValidationEventHandler);
            }

            // A warning rejects the schema just as an error does, and the rejected schema is not
            // added.
            if (Errors.Any() || Warnings.Any())
                return false;
            
            Schemas.Add(schema);
            return true;

        }

        /// <summary>
        /// Validates an XML file against the loaded XSD schemas.
        /// </summary>
        /// <param name="xmlLocation">File location of the XML.</param>
        /// <returns>Types of errors in Schema</returns>
        public SchemaValidationErrorType IsValid(string xmlLocation)
        {
            if (!File.Exists(xmlLocation))
                throw new FileNotFoundException("The specified XML file does not exist", xmlLocation);

            // The file stream is closed once the stream overload returns, including on an early
            // schema-error return.
            using (Stream fileStream = File.OpenRead(xmlLocation))
            {
                return IsValid(fileStream);
            }
        }

        /// <summary>
        /// The caller keeps ownership of the stream, which is not disposed here. A warning is
        /// reported as SchemaErrors too, while an XmlException thrown during reading gives
        /// NotWellFormedXml.
        /// </summary>
        public SchemaValidationErrorType IsValid(Stream xmlStream)
        {
            Errors = new List<string>();
            Warnings = new List<string>();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += ValidationEventHandler;

            foreach (XmlSchema schema in Schemas)
            {
                settings.Schemas.Add(schema);
            }

            XmlReader reader = XmlReader.Create(xmlStream, settings);

            try
            {
                while (reader.Read())
                {
                    // The lists are checked after each node, so validation stops at the first node
                    // with a problem and later problems are not collected.
                    if (Errors.Any() || Warnings.Any())
                        return SchemaValidationErrorType.SchemaErrors;
                }
            }
            catch (XmlException e)
            {
                Errors.Add(e.Message);
                return SchemaValidationErrorType.NotWellFormedXml;
            }

            return SchemaValidationErrorType.Valid;
        }

        
        /// <summary>
        /// Serves both schema reading and document validation, adding to whichever lists the
        /// calling method last created.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            switch (e.Severity)
            {
                case XmlSeverityType.Error:
                    Errors.Add(e.Message);
                    break;

                case XmlSeverityType.Warning:
                    Warnings.Add(e.Message);
                    break;
            }
        }
    }
}
