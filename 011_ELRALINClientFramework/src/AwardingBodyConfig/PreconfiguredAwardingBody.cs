/*
 * Data class for an awarding body read from configuration; XML serialisation maps Id to the
 * element "ID", and the public parameterless constructor lets the serializer create instances.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace ELRALIN.ClientFramework.AwardingBodyConfig
{
  public class PreconfiguredAwardingBody
  {
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
    [XmlElement(ElementName = "ID")]
    public string Id { get; set; }

    public string CentreId { get; set; }
    public string Name { get; set; }
    public string FullName { get; set; }
    public string EndPoint { get; set; }

    public PreconfiguredAwardingBody()
    {
    }

    /// <summary>
    /// This constructor sets four fields; FullName stays null until it is assigned separately.
    /// </summary>
    public PreconfiguredAwardingBody(string id, string name, string endpoint, string centreId)
    {
      Id = id;
      Name = name;
      EndPoint = endpoint;
      CentreId = centreId;
    }
  }
}
