using ELRALIN.Security;
using ELRALIN.Session;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Optimization;
using System.CodeDom.Compiler;
using ELRALIN.Resources;
using ELRALIN.Global;
using ELRALIN.Component;
using ELRALIN.Model;

namespace ELRALIN.Web.Application.Controllers
{
    /// <summary>
    ///  Menu controller to be used by the application
    /// </summary>
    [ScreenLevel(ScreenLevelType.ScreenLevel3)]
    [Authorize]
    [SessionState(System.Web.SessionState.SessionStateBehavior.ReadOnly)]
    public class MenuController : Component.BaseController
    {
        /// <summary>
        /// This method is used to get the list of screens user have right to access
        /// </summary>
        /// <returns>Json Result as list of screens</returns>
        [Screen(ELRALIN.Global.ScreenType.A2CHOME)]
        public JsonResult GetMenuList(int id)
        {
            List<Menu> menuList = new List<Menu>();
            // Menu entries below the given item are filtered by the role currently held in
            // session.
            menuList = PopulateMenuHelper.GetNavigationData(id, SessionCache.RoleId).ToList();
            return Json(new { MenuList = menuList, TotalRecords = menuList.Count });
        }
    }
}
