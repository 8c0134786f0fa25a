/*
 * Describes one submenu item under a master page menu, with its title and default link.
 */
using System;

namespace ELRALIN.Model
{
    [Serializable]
    public class Menu
    {
        public int MasterPageMenuId { set; get; }
        public int MenuId { set; get; }
        public string Title { set; get; }        
        public string DefaultLink { set; get; }        
    }
}
