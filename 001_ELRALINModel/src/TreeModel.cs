using System.Collections.Generic;

namespace ELRALIN.Model
{
    /// <summary>
    /// Serializable lets node trees be stored or copied as a whole. Each node carries its children,
    /// so one root holds the full subtree.
    /// </summary>
    [System.Serializable]
    public class TreeModel
    {
        /// <summary>
        /// Gets or sets the tree node identifier.
        /// </summary>
        /// <value>
        /// The tree node identifier.
        /// </value>
        public int TreeNodeId { get; set; }

        /// <summary>
        /// Gets or sets the tree node text.
        /// </summary>
        /// <value>
        /// The tree node text.
        /// </value>
        public string TreeNodeText { get; set; }
        
        /// <summary>
        /// Gets or sets the tree node path.
        /// </summary>
        /// <value>
        /// The tree node path.
        /// </value>
        public string TreeNodePath { get; set; }

        /// <summary>
        /// Gets or sets the tree node display identifier.
        /// </summary>
        /// <value>
        /// The tree node display identifier.
        /// </value>
        public string TreeNodeDisplayId { get; set; }
        
        /// <summary>
        /// Gets or sets the tree node css class.
        /// </summary>
        /// <value>
        /// The tree node css class.
        /// </value>
        public string spriteCssClass { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has child.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has child; otherwise, <c>false</c>.
        /// </value>
        public bool HasChild { get; set; }

        /// <summary>
        /// Gets or sets the tree node children.
        /// </summary>
        /// <value>
        /// The tree node children.
        /// </value>
        public IReadOnlyList<TreeModel> TreeNodeChildren { get; set; }
    }
}
