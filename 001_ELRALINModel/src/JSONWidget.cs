namespace ELRALIN.Model
{
    /// <summary>
    /// The short property names are the serialized keys. Renaming any of them changes the data
    /// exchanged for the widget.
    /// </summary>
    [System.Serializable]
    public class JSONWidget
    {
        /// <summary>
        /// Gets or sets the widget identifier.
        /// </summary>
        /// <value>
        /// The widget identifier.
        /// </value>
        public int WID { get; set; }

        /// <summary>
        /// Gets or sets the widget builder identifier.
        /// </summary>
        /// <value>
        /// The widget builder identifier.
        /// </value>
        public int WBID { get; set; }

        /// <summary>
        /// Gets or sets the widget order.
        /// </summary>
        /// <value>
        /// The widget order.
        /// </value>
        public int WO { get; set; }

        /// <summary>
        /// Gets or sets the name of the widget.
        /// </summary>
        /// <value>
        /// The name of the widget.
        /// </value>
        public string WN { get; set; }

        /// <summary>
        /// Gets or sets the widget show setting.
        /// </summary>
        /// <value>
        /// The widget show setting.
        /// </value>
        public bool? WSS { get; set; }

        /// <summary>
        /// Gets or sets the widget column position.
        /// </summary>
        /// <value>
        /// The widget column position.
        /// </value>
        public string WC { get; set; }

        /// <summary>
        /// Gets or sets the widget action.
        /// </summary>
        /// <value>
        /// The widget action.
        /// </value>
        public string WA { get; set; }

        /// <summary>
        /// Gets or sets the widget icon.
        /// </summary>
        /// <value>
        /// The widget icon.
        /// </value>
        public string WI { get; set; }

        /// <summary>
        /// Gets or sets the widget resource keys.
        /// </summary>
        /// <value>
        /// The widget resource keys.
        /// </value>
        public string WRE { get; set; }

        /// <summary>
        /// Gets or sets the widget link.
        /// </summary>
        /// <value>
        /// The widget link.
        /// </value>
        public string WL { get; set; }

        /// <summary>
        /// Gets or sets the widget module identifier.
        /// </summary>
        /// <value>
        /// The widget module identifier.
        /// </value>
        public int WMID { get; set; }

        /// <summary>
        /// Gets or sets the widget col.
        /// </summary>
        /// <value>
        /// The widget col.
        /// </value>
        public int WCOL { get; set; }

        /// <summary>
        /// Gets or sets the name of the save settings call back.
        /// </summary>
        /// <value>
        /// The name of the save settings call back.
        /// </value>
        public string SaveSettingsCallBack { get; set; }
    }
}
