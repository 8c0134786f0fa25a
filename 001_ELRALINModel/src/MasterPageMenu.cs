/*
 * Describes one top-level menu item with its title, default link and CSS class.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class MasterPageMenu
    {
        public int MenuId { set; get; }
        public string Title { set; get; }
        public string DefaultLink { set; get; }
        public string Class { set; get; }
    }
}
